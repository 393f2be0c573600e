/*
 * Keeps a UI Slider's minimum, maximum and value in step with three configurable float values,
 * re-reading them every updateTime seconds of GUI delta time. The values are read against a target
 * object taken from the player, a search or a set object. That target is refreshed on its own
 * interval when updateObject is on, or whenever it is missing. The settings are not serialized by
 * Unity directly: they go through DataFile fields on save and load.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/UI/Update UI Slider")]
	public class UpdateUISlider : MonoBehaviour,ISerializationCallbackReceiver
	{
		public float updateTime = 0f;
		[System.NonSerialized] public FloatValue sliderValue = new FloatValue();
		[System.NonSerialized] public FloatValue sliderMinValue = new FloatValue();
		[System.NonSerialized] public FloatValue sliderMaxValue = new FloatValue();
		public UIContentOrigin contentOrigin = UIContentOrigin.Player;
		public bool updateObject = false;
		public float objectUpdateTime = 0f;
		
		private float timeout = 0;
		private float objectTimeout = 0;
		public Slider sliderComponent;
		[SerializeField] private DataFile serialize_sliderValue;
		[SerializeField] private DataFile serialize_sliderMinValue;
		[SerializeField] private DataFile serialize_sliderMaxValue;
		[System.NonSerialized] public FindObjectSetting findObject = new FindObjectSetting();
		[SerializeField] private DataFile serialize_findObject;
		public GameObject contentObject;
		private GameObject targetObject = null;
		/// <summary>
		/// Both timers start at zero, so each fires on the first frame and then resets to its
		/// interval; an interval of zero refreshes every frame.
		/// </summary>
		private void Update () 
		{
			if(updateObject)
			{
				if(objectTimeout <= 0f)
				{
					UpdateObject();
					objectTimeout = objectUpdateTime;
				}
				else
				{
					objectTimeout -= Maki.Core.GUIDeltaTime;
				}
			}
			if(timeout <= 0f)
			{
				UpdateSlider();
				timeout = updateTime;
			}
			else
			{
				timeout -= Maki.Core.GUIDeltaTime;
			}
		}
		public void UpdateSlider()
		{	
			if(sliderComponent != null)
			{
				// A null target, including a destroyed object, is looked up again before the
				// values are read, and may still be null afterwards.
				if(targetObject == null)
				{
					UpdateObject();
				}
				DataCall call = new DataCall(gameObject,targetObject);
				// Min and max are set before the value so that the Slider clamps the value against
				// the new range rather than the old one.
				sliderComponent.minValue = sliderMinValue.GetValue(call);
				sliderComponent.maxValue = sliderMaxValue.GetValue(call);
				sliderComponent.value = sliderValue.GetValue(call);
			}
		}
		public void UpdateObject()
		{
			targetObject = GetTargetObject();
		}
		public GameObject GetTargetObject()
		{
			GameObject result = null;
			if(this.contentOrigin == UIContentOrigin.Player)
			{
				result = Maki.Game.Player.GameObject;
			}
			else if(UIContentOrigin.FindObject == this.contentOrigin)
			{
				// The search starts from this object's position and takes the first object found,
				// then the list goes to Maki.Pooling.GameObjectLists so nothing here keeps it.
				System.Collections.Generic.List<GameObject> tmpContent = findObject.Find(transform.position,new DataCall(gameObject));
				result = ComponentHelper.GetFirstObject(tmpContent);
				Maki.Pooling.GameObjectLists.Add(tmpContent);
			}
			else if(UIContentOrigin.GameObject == this.contentOrigin)
			{
				result = contentObject;
			}
			// Stays null for any origin not handled above.
			return result;
		}

		/// <summary>
		/// Before Unity saves the component, each setting is written into its DataFile field; a
		/// null findObject leaves its field as it was.
		/// </summary>
		public void OnBeforeSerialize()
		{
			serialize_sliderValue = sliderValue.GetData().GetDataFile("sliderValue", false);
			serialize_sliderMinValue = sliderMinValue.GetData().GetDataFile("sliderMinValue", false);
			serialize_sliderMaxValue = sliderMaxValue.GetData().GetDataFile("sliderMaxValue", false);
			if(findObject != null)
			{
				serialize_findObject = findObject.GetData().GetDataFile("findObject", false);
			}
		}
		/// <summary>
		/// Restores each setting from its DataFile and then clears the field; a missing field
		/// leaves that setting untouched.
		/// </summary>
		public void OnAfterDeserialize()
		{
			if(serialize_sliderValue != null)
			{
				sliderValue.SetData(serialize_sliderValue.ToDataObject());
				serialize_sliderValue = null;
			}
			if(serialize_sliderMinValue != null)
			{
				sliderMinValue.SetData(serialize_sliderMinValue.ToDataObject());
				serialize_sliderMinValue = null;
			}
			if(serialize_sliderMaxValue != null)
			{
				sliderMaxValue.SetData(serialize_sliderMaxValue.ToDataObject());
				serialize_sliderMaxValue = null;
			}
			if(serialize_findObject != null)
			{
				findObject.SetData(serialize_findObject.ToDataObject());
				serialize_findObject = null;
			}
		}
	}
}
