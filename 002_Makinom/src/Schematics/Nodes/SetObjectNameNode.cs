/*
 * Sets the name, or the tag when setTag is on, of each non-null selected game object to one string
 * value. The value is evaluated once per execution. The list is then pooled and the next node
 * runs.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Set Object Name", "Sets an object's name or tag.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class SetObjectNameNode : BaseSchematicNode 
	{
		[EditorHelp("Set Tag", "Set the tag of the object.\n" +
			"If disabled, the name will be set.")]
		public bool setTag = false;

		[EditorHelp("Value", "The string value the name or tag will be set tp.")]
		public SchematicString value = new SchematicString();

		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("setObject"))
			{
				usedObject.SetData(data.GetFile("setObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Evaluated once, so every object receives the same string.
			string name = value.GetValue(schematic);
			var objects = usedObject.GetObjects(schematic);
			if (setTag) 
			{
				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						// Unity accepts only tags defined in the project's tag list; an undefined
						// tag makes this assignment throw.
						objects[i].tag = name;
					}
				}
			}
			else
			{
				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						objects[i].name = name;
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}	

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (setTag ? "Tag = " : "Name = ") + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
