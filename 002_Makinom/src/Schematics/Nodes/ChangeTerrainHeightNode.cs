/*
 * Changes terrain heights over a box or circle patch around a position, on every Terrain found on
 * the selected objects. Execute reads the schematic values once, then works on each terrain in
 * turn. It converts the position to height map samples, cuts out a block of samples around it that
 * fits inside the map, and applies the operator with a height change scaled to Unity's normalised
 * heights. It then writes the block back and passes the terrain data to a StoreTerrainChanges
 * component when the object has one. The node always goes on to its single next node.
 */
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Change Terrain Height", "Change the height of a terrain at a defined position.", "")]
	[NodeInfo("Game Object/Terrain")]
	public class ChangeTerrainHeightNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Terrain Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Height Change", "Define the height change in world units.", "")]
		[EditorInfo(titleLabel="Height Change", separator=true)]
		public SchematicFloat height = new SchematicFloat();
		[EditorHelp("Operator", "Defines how the height will be changed:\n- Add: Adds the value to the current height.\n- Sub: Subtracts the value from the current height.\n- Multiply: Multiplies the current height with the value.\n- Divide: Divides the current height by the value.\n- Modulo: Uses the modulo operator, current height % the value.\n- Power Of: The current height to the power of the value.\n- Log: The current height is used in a logarithmic calculation with the value as base.\n- Set: Sets the current height to the value.", "")]
		public FloatOperator floatOperator = FloatOperator.Set;

		[EditorHelp("Circle Change", "Change the height using a circle shape.\nIf disabled, a box shape is used.", "")]
		public bool useCircle = false;
		[EditorHelp("Smooth Circle", "Smooth the change in the circle, gradually increasing toward the center.", "")]
		[EditorLayout("useCircle", true, endCheckGroup=true)]
		public bool smoothCircle = false;

		[EditorHelp("X Size", "Define the height change size on the X-axis.", "")]
		[EditorInfo(titleLabel="X Size", separator=true)]
		public SchematicFloat xSize = new SchematicFloat(1.0f);

		[EditorHelp("Z Size", "Define the height change size on the Z-axis.", "")]
		[EditorInfo(titleLabel="Z Size", separator=true)]
		public SchematicFloat zSize = new SchematicFloat(1.0f);

		[EditorHelp("Position Type", "Select the type the position will be is defined in:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
		[EditorInfo(titleLabel="Position", label = "Uses the 'X' and 'Z' axes of the position.\nThe values will be converted to integer values (without rounding).", separator=true)]
		public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;
		[EditorHelp("Force Into Bounds", "Force the position to be within the terrain's space.\nIf a position is outside of terrain space, it will be locked onto the nearest edge.\nIf disabled and the position is outside of the terrain's space, the height wont be changed.", "")]
		public bool forceIntoBounds = false;

		[EditorInfo(separator=true)]
		public SchematicVector3 position = new SchematicVector3();

		public ChangeTerrainHeightNode()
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
			Vector3 pos = position.GetValue(schematic);
			float heightMod = height.GetValue(schematic), xMod = xSize.GetValue(schematic), zMod = zSize.GetValue(schematic);
			// Circle radius in world units, half the mean of the X and Z sizes: sizes 8 and 8 give
			// 4.
			float circleSize = (xMod + zMod) / 4f;

			List<GameObject> objects = usedObject.GetObjects(schematic);
			for(int i=0; i < objects.Count; i++)
			{
				if(objects[i] != null)
				{
					Terrain terrain = objects[i].GetComponent<Terrain>();
					if(terrain != null)
					{
						// The height map target type makes sourcePos a sample position; positions
						// outside the map skip this terrain.
						Vector3 sourcePos = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, TerrainPositionType.HeightMap, forceIntoBounds);

						int x = (int)sourcePos.x, z = (int)sourcePos.z;
						if(x >= 0 && x < terrain.terrainData.heightmapWidth && z >= 0 && z < terrain.terrainData.heightmapHeight)
						{
							// Maki.Core.Handler is given the terrain data before the heights are
							// read or written.
							Maki.Core.Handler.TerrainHeightMapChange(terrain.terrainData);
							// Unity keeps heights as fractions of the terrain's height, so world
							// units are divided by size.y: 5 units on a terrain 600 high gives
							// about 0.0083. Every operator uses this divided value, including
							// Multiply and Set.
							float change = heightMod / terrain.terrainData.size.y;

							// Converts the X size to samples. With heightmapWidth 513, size.x 500
							// and xMod 4, this gives (int)4.104 = 4, and x moves left by 2 to
							// centre the block. A start below 0 shrinks w by the amount it
							// overshoots and starts at 0.
							int w = (int)(((float)terrain.terrainData.heightmapWidth / terrain.terrainData.size.x) * xMod);
							if(w >= 2)
							{
								x -= (int)(w/2f);
								if(x < 0)
								{
									w += x;
									x = 0;
								}
							}
							// Trims the block at the far edge and keeps at least one sample, so
							// the sample under the position is always changed.
							if(x + w > terrain.terrainData.heightmapWidth)
								w = terrain.terrainData.heightmapWidth - x;
							if(w < 1)
								w = 1;

							// Same sizing, centring and trimming on Z, using heightmapHeight and
							// size.z.
							int h = (int)(((float)terrain.terrainData.heightmapHeight / terrain.terrainData.size.z) * zMod);
							if(h >= 2)
							{
								z -= (int)(h/2f);
								if(z < 0)
								{
									h += z;
									z = 0;
								}
							}
							if(z + h > terrain.terrainData.heightmapHeight)
								h = terrain.terrainData.heightmapHeight - z;
							if(h < 1)
								h = 1;

							// Unity returns heights as [z, x], so iz is the first index.
							float[,] heights = terrain.terrainData.GetHeights(x, z, w, h);
							for(int iz=0; iz < heights.GetLength(0); iz++)
							{
								for(int ix=0; ix < heights.GetLength(1); ix++)
								{
									if(useCircle)
									{
										// The circle is centred on the source sample's column
										// inside the block: source x 100 with block start 98 puts
										// the centre at column 2. Dividing by samples per unit
										// turns the offsets into world distances.
										float circleX = (ix-((int)sourcePos.x - x)) / ((float)terrain.terrainData.heightmapWidth / terrain.terrainData.size.x);
										float circleZ = (iz-((int)sourcePos.z - z)) / ((float)terrain.terrainData.heightmapHeight / terrain.terrainData.size.z);

										float circlePos = Mathf.Abs(Mathf.Sqrt(circleX*circleX + circleZ*circleZ));
										// Smoothing scales the change linearly to zero at the
										// radius: radius 4 and distance 3 give 0.25 × change.
										// Samples at or beyond the radius keep their height.
										if(circlePos < circleSize)
											ValueHelper.UseOperator(ref heights[iz, ix], smoothCircle ? change * ((circleSize-circlePos) / circleSize) : change, floatOperator);
									}
									else
									{
										ValueHelper.UseOperator(ref heights[iz, ix], change, floatOperator);
									}
								}
							}
							// Written back at the block start it was read from; afterwards any
							// StoreTerrainChanges on the object is handed the terrain data.
							terrain.terrainData.SetHeights(x, z, heights);

							StoreTerrainChanges store = objects[i].GetComponent<StoreTerrainChanges>();
							if(store != null)
								store.StoreTerrainHeightMap(terrain.terrainData);
						}
					}
				}
			}
			// The object list goes to the pooling collection after the loop; objects is not used
			// after this.
			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + position;
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
