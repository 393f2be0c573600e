/*
 * Pointer input to use: none, mouse, touch or both.
 */
namespace Makinom
{
	public enum MouseTouchType
	{
		None = 0,
		Mouse,
		Touch,
		Both
	}
}
