/*
 * Returns the tag of the game object chosen by objectOrigin, or an empty string when no object is
 * found; Unity gives objects with no set tag the tag Untagged.
 */
using UnityEngine;

namespace Makinom
{
	// Game object tag.
	// The tag of a game object.

	[EditorSettingInfo("Game Object Tag", "The tag of a game object.", "", listName = "Game Object/Tag")]
	public class StringValue_GameObjectTagType : StringValue_BaseType
	{
		public GameObjectSelection objectOrigin = new GameObjectSelection();
		
		// Constructors.
		
		public StringValue_GameObjectTagType()
		{
		}

		// Converter.

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Flat data with an int under objectOrigin rebuilds the selection; a SelectedData type
			// takes its key from objectKey, empty if absent, and searches the global selected
			// data.
			if (data.Contains<int>("objectOrigin"))
			{
				objectOrigin = new GameObjectSelection();
				data.Get<GameObjectType>("objectOrigin", ref objectOrigin.type);
				if (GameObjectType.SelectedData == objectOrigin.type)
				{
					string skey = "";
					data.Get<string>("objectKey", ref skey);
					objectOrigin.selectedData = new BaseSelectedData();
					objectOrigin.selectedData.origin = SelectedDataOriginSimple.Global;
					objectOrigin.selectedData.key = new StringValue(skey);
				}
			}
		}

		// Methods.
		
		public override string GetValue(DataCall call)
		{
			GameObject go = objectOrigin.GetObject(call);
			if (null != go)
			{
				return go.tag;
			}
			return "";
		}
		
		public override string ToString()
		{
			return "Tag(" + objectOrigin + ")";
		}
	}
}
