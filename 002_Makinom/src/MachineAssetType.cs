/*
 * Machine asset kind: Schematic at 0 or Timeline at 1.
 */
namespace Makinom
{
	public enum MachineAssetType
	{
		Schematic = 0,
		Timeline
	}
}
