/*
 * Reads one axis of a position, rotation or scale vector from the game objects picked by
 * usedObject. GetValue gathers the objects for the call, lets transformValue read the chosen axis,
 * and passes the list to Maki.Pooling.GameObjectLists once the value is taken. SetData accepts a
 * flat stored selection and turns a selected-data choice into a global selected-data lookup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// GameObject.
	// Game object position vector, rotation vector or scale vector axis.

	[EditorSettingInfo("Game Object", "The axis of a game object's position, rotation or scale Vector3.", "", listName = "Game Object/Game Object")]
	public class FloatValue_GameObjectType : FloatValue_BaseType
	{
		[EditorHelp(	"Axis",
		            "Select the axis of the Vector3 that will be used.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;


		public GameObjectSelection usedObject = new GameObjectSelection();
		
		public TransformVector3 transformValue = new TransformVector3();

		// Constructors.
		
		public FloatValue_GameObjectType()
		{
		}

		// Converter.

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Rebuilt only when the data holds an int under usedObject; the selected-data key is
			// read from objectKey and stays empty if that key is absent.
			if (data.Contains<int>("usedObject"))
			{
				usedObject = new GameObjectSelection();
				data.Get<GameObjectType>("usedObject", ref usedObject.type);
				if (GameObjectType.SelectedData == usedObject.type)
				{
					string skey = "";
					data.Get<string>("objectKey", ref skey);
					usedObject.selectedData = new BaseSelectedData();
					usedObject.selectedData.origin = SelectedDataOriginSimple.Global;
					usedObject.selectedData.key = new StringValue(skey);
				}
			}
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			List<GameObject> gos = usedObject.GetObjects(call);
			float found = transformValue.GetAxisValue(gos, axisType);
			// The list is handed to the pool only after GetAxisValue has read it, so this order
			// must stay.
			Maki.Pooling.GameObjectLists.Add(gos);
			return found;
		}
		
		public override string ToString()
		{
			return usedObject.ToString() + "(" + transformValue + ")." + axisType;
		}
	}
}
