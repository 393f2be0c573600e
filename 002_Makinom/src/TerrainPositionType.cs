/*
 * Terrain position space: world space, terrain space, alpha map or height map.
 */
namespace Makinom
{
	public enum TerrainPositionType
	{
		WorldSpace = 0,
		TerrainSpace,
		AlphaMap,
		HeightMap
	}
}
