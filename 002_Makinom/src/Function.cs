/*
 * Delegate that maps start, distance, elapsed time and duration to a single float.
 */
namespace Makinom
{
	public delegate float Function(float start, float distance, float elapsedTime, float duration);
}
