/*
 * Tests whether one position lies inside the terrain space of the selected game objects' Terrain
 * components, then continues to the success or failure output. The position can be given in world
 * space, terrain space, alpha map or height map coordinates. Execute evaluates the position once,
 * and Check applies that same value to every object under the one-or-all rule. InTerrainSpace
 * converts it per terrain.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is In Terrain Space", "Checks if a position is within a terrain's space.\nThe position can be defined in world space, terrain space, alpha map and height map position.\nA position is within a terrain's space if all axes are between 0 and 1 (converted to terrain space).\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Game Object/Terrain", "Check/Game Object"})]
	public class IsInTerrainSpaceNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Terrain Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must be a terrain.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.One;
		
		[EditorHelp("Position Type", "Select the type the position is defined in:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
		[EditorInfo(separator = true, titleLabel = "Position")]
		public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;
		
		[EditorInfo(separator = true)]
		public SchematicVector3 position = new SchematicVector3();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("terrainObject")) {
				usedObject.SetData(data.GetFile("terrainObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			var list = usedObject.GetObjects(schematic);
			if (Check(list, position.GetValue(schematic))) {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}

		// Null entries are skipped. An object without a Terrain component counts as failing,
		// because InTerrainSpace returns false for a null terrain. Under One, a single terrain
		// containing the point succeeds; under All, any non-terrain or outside result fails. An
		// empty list always fails.
		private bool Check(System.Collections.Generic.List<GameObject> list, Vector3 terrainPosition)
		{
			if (list.Count > 0) {
				for (int i = 0; i < list.Count; i++) {
					if (list[i] != null) {
						if (InTerrainSpace(list[i].GetComponent<Terrain>(), terrainPosition)) {
							if (Needed.One == needed) {
								return true;
							}
						} else if (needed == Needed.All) {
							return false;
						}
					}
				}
				if (needed == Needed.All) {
					return true;
				}
			}
			return false;
		}

		private bool InTerrainSpace(Terrain terrain, Vector3 terrainPosition)
		{
			if (terrain != null) {
				// The position is converted into this particular terrain's space and compared
				// against the box from Vector3.zero to Vector3.one. The same world position can
				// therefore pass for one terrain and fail for another.
				return VectorHelper.IsWithin(VectorHelper.TransformTerrainSpace(terrainPosition, terrain, sourceType, TerrainPositionType.TerrainSpace, false), Vector3.zero, Vector3.one);
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			// Shows the selection and the unevaluated position setting, not a resolved coordinate.
			return usedObject.ToString() + ": " + position.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
