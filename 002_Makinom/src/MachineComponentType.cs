/*
 * Ten machine component kinds, numbered from Animation at 0 to Trigger at 9.
 */
namespace Makinom
{
	public enum MachineComponentType
	{
		Animation = 0,
		Application,
		Auto,
		Collision,
		Interaction,
		Network,
		Render,
		Tagged,
		Tick,
		Trigger
	}
}
