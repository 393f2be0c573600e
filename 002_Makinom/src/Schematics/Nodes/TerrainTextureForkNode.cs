/*
 * Branches a schematic on which texture is strongest at a position on the selected terrains. For
 * each Terrain, Execute converts the position to an alpha map sample and reads that one sample. It
 * finds the layer with the highest weight and compares that layer's splat texture with the
 * configured checks in order. The first match picks that check's next node and ends the scan. If
 * nothing matches on any terrain, the node goes to next, labelled "Failed". Output slot 0 is that
 * fallback, and slot k belongs to textureCheck[k-1].
 */
using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Terrain Texture Fork", "Checks the main texture at a position on a terrain.\nYou must select a 'Texture2D' asset.\nIf a texture matches, it's next node will be executed.\nIf no texture matches, 'Failed' will be executed.", "")]
	[NodeInfo("Game Object/Terrain")]
	public class TerrainTextureForkNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Terrain Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Position Type", "Select the type the position will be is defined in:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
		[EditorInfo(titleLabel="Position", label = "Uses the 'X' and 'Z' axes of the position.\nThe values will be converted to integer values (without rounding).", separator=true)]
		public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;
		[EditorHelp("Force Into Bounds", "Force the position to be within the terrain's space.\nIf a position is outside of terrain space, it will be locked onto the nearest edge.\nIf disabled and the position is outside of the terrain's space, the height wont be changed.", "")]
		public bool forceIntoBounds = false;

		[EditorInfo(separator=true)]
		public SchematicVector3 position = new SchematicVector3();

		[EditorArray(false, "Add Texture", "Adds a texture that will be checked.", "", "Remove", "Removes this texture.", "",
			isMove=true, isCopy=true, noRemoveCount=1, foldout=true, foldoutText=new string[]{
				"Texture", "Define the texture that must be matched.", ""
			})]
		public SchematicTextureCheck[] textureCheck = new SchematicTextureCheck[]{ new SchematicTextureCheck() };

		public TerrainTextureForkNode()
		{ }

		/// <summary>
		/// When the data holds a "terrainObject" data object, it is loaded into usedObject after
		/// the base fields have been set.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data.Contains<DataObject>("terrainObject"))
				usedObject.SetData(data.GetFile("terrainObject"));
		}

		public override void Execute(Schematic schematic)
		{
			// A local copy that hides the field. It starts at the "Failed" node and is changed
			// only by CheckTexture on a match.
			int next = this.next;

			Vector3 pos = position.GetValue(schematic);
			List<GameObject> objects = usedObject.GetObjects(schematic);
			for(int i=0; i < objects.Count; i++)
			{
				if(objects[i] != null)
				{
					Terrain terrain = objects[i].GetComponent<Terrain>();
					if(terrain != null)
					{
						Vector3 sourcePos = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, TerrainPositionType.AlphaMap, forceIntoBounds);

						int x = (int)sourcePos.x, z = (int)sourcePos.z;
						if(x >= 0 && x < terrain.terrainData.alphamapWidth && z >= 0 && z < terrain.terrainData.alphamapHeight)
						{
							// One 1×1 block at the sample; the third dimension holds one weight
							// per layer, copied into alpha.
							float[,,] alphaMap = terrain.terrainData.GetAlphamaps(x, z, 1, 1);
							float[] alpha = new float[alphaMap.GetUpperBound(2) + 1];
							for(int a=0; a < alpha.Length; a++)
								alpha[a] = alphaMap[0, 0, a];

							// Strict greater-than keeps the earliest layer on ties. If every
							// weight is 0, layer 0 stays selected.
							float highest = 0;
							int highestIndex = 0;
							for(int a=0; a < alpha.Length; a++)
							{
								if(alpha[a] > highest)
								{
									highestIndex = a;
									highest = alpha[a];
								}
							}

							// A match on this terrain breaks out of the object loop. Otherwise the
							// next terrain is tried, and later matches can still set next.
							if(highestIndex >= 0 && highestIndex < terrain.terrainData.splatPrototypes.Length && CheckTexture(ref next, terrain.terrainData.splatPrototypes[highestIndex].texture, schematic))
								break;
						}
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Checks are tried in array order; the first whose Check accepts the texture writes its
		/// own next into check.
		/// </summary>
		private bool CheckTexture(ref int check, Texture2D texture, Schematic schematic)
		{
			for(int i=0; i < textureCheck.Length; i++)
			{
				if(textureCheck[i].Check(texture, schematic))
				{
					check = textureCheck[i].next;
					return true;
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + position;
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.gameObjectNodeColor; }
		}

		/// <summary>
		/// Slot 0 is "Failed". Slot k shows its check as "k-1: " plus the check's text, so slot 2
		/// shows "1: " and textureCheck[1].
		/// </summary>
		public override string GetNextName(int index)
		{
			if(index == 0)
				return "Failed";
			else if(index > 0)
				return (index-1) + ": " + textureCheck[index-1];
			else
				return "";
		}

		public override int GetNextCount()
		{
			// One output per texture check plus the "Failed" output: 3 checks give 4.
			return textureCheck.Length + 1;
		}

		public override int GetNext(int index)
		{
			// Same slot mapping as GetNextName. A negative index returns -1, and SetNext ignores
			// it.
			if(index == 0)
				return next;
			else if(index > 0)
				return textureCheck[index-1].next;
			else
				return -1;
		}

		public override void SetNext(int index, int next)
		{
			if(index == 0)
				this.next = next;
			else if(index > 0)
				textureCheck[index-1].next = next;
		}
	}
}
