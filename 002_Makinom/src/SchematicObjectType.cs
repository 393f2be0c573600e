/*
 * Ten schematic object sources, numbered from Actor at 0 to GridCell at 9.
 */
namespace Makinom
{
	public enum SchematicObjectType
	{
		Actor = 0,
		Prefab,
		Player,
		MachineObject,
		StartingObject,
		Camera,
		SelectedData,
		SelectedObject,
		GridRoot,
		GridCell
	}
}
