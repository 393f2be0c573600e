/*
 * Checks whether the selected game objects have a Terrain component and continues to the 'Terrain'
 * or 'No Terrain' output, returning the object list to Maki.Pooling first.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Terrain", "Checks if a game object is a terrain.\nIf the check is valid, 'Terrain' will be executed next, otherwise 'No Terrain'.", "")]
	[NodeInfo(new string[] {"Game Object/Terrain", "Check/Game Object"})]
	public class IsTerrainNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Terrain Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must be a terrain.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.One;
		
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
			if (Check(list)) {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}

		// Null entries are skipped. With One, the first object that has a Terrain returns true;
		// with All, the first object lacking one returns false, and otherwise the result is true.
		// An empty list returns false for both.
		private bool Check(System.Collections.Generic.List<GameObject> list)
		{
			if (list.Count > 0) {
				for (int i = 0; i < list.Count; i++) {
					if (list[i] != null) {
						if (list[i].GetComponent<Terrain>() != null) {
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

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		// Gives the two outputs their display names; any other index gets an empty string.
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Terrain";
			} else if (index == 1) {
				return "No Terrain";
			}
			return "";
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
