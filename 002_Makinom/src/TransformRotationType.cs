/*
 * Transform rotation modes: Set at 0 or Rotate at 1.
 */
namespace Makinom
{
	public enum TransformRotationType
	{
		Set = 0,
		Rotate
	}
}
