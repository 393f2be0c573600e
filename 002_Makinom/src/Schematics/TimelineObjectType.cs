/*
 * Timeline object sources; the members and their numbers are identical to ActorType.
 */
namespace Makinom.Schematics
{
	public enum TimelineObjectType
	{
		MachineObject = 0,
		StartingObject,
		GameObject,
		Player,
		SelectedData
	}
}
