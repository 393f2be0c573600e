/*
 * The frame update a running machine (schematic) is ticked in. Normal is the per-frame update of
 * the machine component asset settings (the same as Update); SameSchematic is used by machine
 * stacks, whose machines run in the per-frame update as well. Only Late and Fixed leave the
 * per-frame list of the machine handler.
 */
namespace Makinom
{
	public enum MachineUpdateType
	{
		Update,
		Late,
		Fixed,
		Normal,
		SameSchematic
	}
}
