/*
 * Time source for a schematic: Unity, Makinom or the schematic itself.
 */
namespace Makinom
{
	public enum SchematicTimeOriginType
	{
		Unity = 0,
		Makinom,
		Schematic
	}
}
