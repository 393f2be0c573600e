/*
 * Restores the height and splat maps saved under objectID onto this object's Terrain when the
 * scene starts. The Store methods copy the terrain's current full maps into that saved record.
 * Nothing happens when the object has no Terrain or Maki.Game returns no record for the ID.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Scenes/Store Terrain Changes")]
	public class StoreTerrainChanges : MonoBehaviour 
	{
		public string objectID = "";
		
		private void Start()
		{
			Terrain terrain = GetComponent<Terrain>();
			if(terrain != null)
			{
				TerrainDataChanges changes = Maki.Game.GetTerrainChanges(objectID);
				if(changes != null)
				{
					if(changes.HeightMap != null)
					{
						Maki.Core.Handler.TerrainHeightMapChange(terrain.terrainData);
						terrain.terrainData.SetHeights(0,0,changes.HeightMap);
					}
					if(changes.AlphaMap != null)
					{
						Maki.Core.Handler.TerrainAlphaMapChange(terrain.terrainData);
						terrain.terrainData.SetAlphamaps(0,0,changes.AlphaMap);
					}
				}
			}
		}

		public void StoreTerrainHeightMap(TerrainData terrainData)
		{
			TerrainDataChanges changes = Maki.Game.GetTerrainChanges(objectID);
			if(changes != null)
			{
				// Copies the whole heightmap, from 0,0 across its full width and height, so Start
				// can write it back at the same origin.
				changes.HeightMap = terrainData.GetHeights(0,0,terrainData.heightmapWidth,terrainData.heightmapHeight);
			}
		}
		public void StoreTerrainAlphaMap(TerrainData terrainData)
		{
			TerrainDataChanges changes = Maki.Game.GetTerrainChanges(objectID);
			if(changes != null)
			{
				changes.AlphaMap = terrainData.GetAlphamaps(0,0,terrainData.alphamapWidth,terrainData.alphamapHeight);
			}
		}
	}
}
