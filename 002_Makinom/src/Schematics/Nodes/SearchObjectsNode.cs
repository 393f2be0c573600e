/*
 * Finds game objects in the scene and writes them into selected data through dataChange, or just
 * clears that data when the change is a clear. The search runs findObject from a position given by
 * a schematic vector. The found objects are gathered in a pooled list that is returned after the
 * change is applied. SetData also maps the flat keys "fromObject" and "globalObjects" onto the
 * nested settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Search Objects", "Searches for game objects in the scene and uses them to change selected data.\n" +
		"Selected data can be used to store different data, e.g. a game object or a list of game objects.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Base" })]
	public class SearchObjectsNode : BaseSchematicNode 
	{
		[EditorInfo(separator = true, titleLabel = "Find Objects")]
		[EditorLayout("objectChange.changeType", ListChangeType.Clear, elseCheckGroup=true, autoInit = true)]
		public SchematicFindObjectSetting findObject = new SchematicFindObjectSetting();

		[EditorInfo(separator = true, titleLabel = "Search Origin")]
		[EditorLayout("findObject.rangeCheck", RangeCheckType.None, elseCheckGroup=true, endCheckGroup=true)]
		public SchematicVector3 position = new SchematicVector3();

		public SchematicSelectedDataChange dataChange = new SchematicSelectedDataChange();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<bool>("fromObject"))
			{
				bool useObject = false;
				data.Get("fromObject", ref useObject);

				// Any stored "fromObject" entry switches the search origin to a game object based
				// position; the object selection itself is loaded only when the flag is true.
				position.type = typeof(SchematicVector3_GameObjectType).ToString();
				SchematicVector3_GameObjectType gameObjectSetting = new SchematicVector3_GameObjectType();
				position.settings = gameObjectSetting;

				if (useObject)
				{
					gameObjectSetting.usedObject.SetData(data.GetFile("searchObject"));
				}
			}

			// When "globalObjects" is stored at the top level, the whole data object goes to
			// dataChange; otherwise a nested "objectChange" entry is used if present.
			if (data.Contains<bool>("globalObjects"))
			{
				dataChange.SetData(data);
			}
			else if (data.Contains<DataObject>("objectChange"))
			{
				dataChange.SetData(data.GetFile("objectChange"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// A clear needs no search, so both the find step and the pooled list are skipped.
			if (dataChange.IsClear)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				// The list is borrowed from the pool, filled by Find, and returned once dataChange
				// has used it.
				List<GameObject> selectedObjects = Maki.Pooling.GameObjectLists.Get();
				findObject.Find(position.GetValue(schematic), schematic, selectedObjects);

				dataChange.Change(selectedObjects, schematic, true);

				Maki.Pooling.GameObjectLists.Add(selectedObjects);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return dataChange.ToString() + (dataChange.IsClear ? "" : " " + findObject.ToString());
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
