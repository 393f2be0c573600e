/*
 * Calls Unity's DontDestroyOnLoad on each non-null selected game object so it survives scene
 * loads. The object list is then returned to the pool and the next node runs. SetData takes the
 * selection from a nested "onObject" entry when one exists.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Don't Destroy On Load", "Marks an object to not be destroyed when loading a new scene.\n" +
		"Calls 'DontDestroyOnLoad' using a selected object.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class DontDestroyOnLoadNode : BaseSchematicNode 
	{
		[EditorInfo(separator = true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			var objects = usedObject.GetObjects(schematic);
			for (int i = 0; i < objects.Count; i++)
			{
				// Null entries, including objects Unity has already destroyed, are skipped.
				if (objects[i] != null)
				{
					GameObject.DontDestroyOnLoad(objects[i]);
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
