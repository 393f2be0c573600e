/*
 * Toggle action: toggle, on or off.
 */
namespace Makinom
{
	public enum ToggleType
	{
		Toggle = 0,
		On,
		Off
	}
}
