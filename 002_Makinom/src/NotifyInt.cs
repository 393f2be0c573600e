/*
 * Callback that receives a single int value.
 */
namespace Makinom
{
	public delegate void NotifyInt(int value);
}
