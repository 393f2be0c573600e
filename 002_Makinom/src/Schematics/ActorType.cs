/*
 * Actor sources; the members and their numbers are identical to TimelineObjectType.
 */
namespace Makinom.Schematics
{
	public enum ActorType
	{
		MachineObject = 0,
		StartingObject,
		GameObject,
		Player,
		SelectedData
	}
}
