/*
 * Action on a HUD click: run a global machine, toggle the HUD, or run a tagged machine.
 */
namespace Makinom
{
	public enum HUDClickType
	{
		GlobalMachine = 0,
		ToggleHUD,
		TaggedMachine
	}
}
