/*
 * Describes where a set of selected data comes from. The source is the global store, the object
 * variables found through a game object selection, or the store tied to an object ID. Callers
 * collect the matching handlers into a list, and ToString builds a short label from the key and
 * source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	[HighlightSettings(5)]
	public class BaseSelectedData : BaseData
	{
		[EditorHelp("Data Key", "The key used to store the data.\nYou can store multiple sets of different data by using different keys.", "")]
		public StringValue			key				= new StringValue();
		[EditorHelp("Data Origin", "Select the origin of the data:\n" + 
				"- Global: Global data is persistent and available everywhere, everytime.\n" + 
				"- Object: Object data is bound to game objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n" + 
				"- Object ID: Object data is bound to game objects in the scene by an object ID (uses an 'Object ID').", "")]
		public SelectedDataOriginSimple	origin	= SelectedDataOriginSimple.Global;
		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n" +
				"- Single: A single object variable component attached to the game object.\n" +
				"- In Children: A single object variable component attached to the game object or any child object.\n" +
				"- In Parent: A single object variable component attached to the game object or any parent object.\n" +
				"- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n" +
				"- All: All object variable components attached to the game object.\n" +
				"- All In Children: All object variable components attached to the game object and child objects.\n" +
				"- All In Parent: All object variable components attached to the game object and parent objects.\n" +
				"- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		[EditorLayout(endCheckGroup = true)]
		public ComponentScope			objectScope		= ComponentScope.InChildren;
		[EditorHelp("Object ID", "Define the object ID of the object variables.\nIf the object ID doesn't exist yet, it will be created.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("origin", SelectedDataOriginSimple.ObjectID, endCheckGroup = true, setDefault = true, defaultValue = "")]
		public string					objectID		= "";
		[EditorLayout("origin", SelectedDataOriginSimple.Object, autoInit = true)]
		public GameObjectSelection		fromObject;

		/// <summary>
		/// Takes a list from the pool instead of creating a new one, fills it and hands it back.
		/// </summary>
		public List<SelectedDataHandler>	GetHandlers(DataCall call)	{ List<SelectedDataHandler> list = Maki.Pooling.SelectedDataHandlerLists.Get(); GetHandlers(call, ref list); return list; }
		/// <summary>
		/// Appends to the given list without clearing it, so several settings can gather into one
		/// list. Global and Object ID each add one handler, while Object adds whatever the
		/// selection finds within objectScope.
		/// </summary>
		public void GetHandlers(DataCall call, ref List<SelectedDataHandler> handlers)
		{
			switch (origin)
			{
				case SelectedDataOriginSimple.Global:
					handlers.Add(Maki.Game.SelectedData);
					break;
				case SelectedDataOriginSimple.Object:
					fromObject.GetSelectedData(call, handlers, objectScope);
					break;
				case SelectedDataOriginSimple.ObjectID:
					handlers.Add(Maki.Game.GetObjectSelectedData(objectID));
					break;
			}
		}

		/// <summary>
		/// The label is the key followed by the source in parentheses: the object selection, the
		/// object ID, or the origin name for Global.
		/// </summary>
		public override string ToString()			{ if (SelectedDataOriginSimple.Object == origin) return key + "(" + fromObject + ")"; if (SelectedDataOriginSimple.ObjectID == origin) return key + "(" + objectID + ")"; return key + "(" + origin.ToString() + ")"; }
	}
}
