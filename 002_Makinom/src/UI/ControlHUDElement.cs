/*
 * Wraps one of several control HUD element setting types, named by the type string, and passes
 * change registration, label creation, click checks and editor checks on to that settings object.
 * Loading maps an older integer type code to a type name. When the data holds no nested settings,
 * loading also rebuilds the settings from the flat data. EditorAutoSetup and EditorTypeChangeCheck
 * keep the type name and the settings instance matching, working in opposite directions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using UnityEngine.UI;

namespace Makinom.UI
{
	public class ControlHUDElement : BaseHUDElement
	{
		[EditorHelp("Element Type", "Select the type of this control HUD element:", "")]
		[EditorInfo(settingBaseType = typeof(BaseControlHUDElementSetting), settingAutoSetup = "settings")]
		public string type = typeof(ControlControlHUDElementSetting).ToString();
		[EditorInfo(separator = true)]
		public BaseControlHUDElementSetting settings = new ControlControlHUDElementSetting();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<int>("type"))
			{
				// old 

				int tp = 0;
				data.Get("type", ref tp);
				
				// Codes 0 to 3 give control, text, value bar and image settings; any other code
				// keeps the current type.
				if(tp == 0)
				{
					type = typeof(ControlControlHUDElementSetting).ToString();
				}
				else if(tp == 1)
				{
					type = typeof(TextControlHUDElementSetting).ToString();
				}                                      
				else if(tp == 2)
				{
					type = typeof(ValueBarControlHUDElementSetting).ToString();
				}
				else if(tp == 3)
				{
					type = typeof(ImageControlHUDElementSetting).ToString();
				}
			}
			
			// Only for flat data is the instance rebuilt for the type and fed the element's own
			// data, so older layouts keep their values.
			if(!data.Contains<DataObject>("settings"))
			{
				EditorAutoSetup("settings");
				settings.SetData(data);
			}
		}
		
		public override void EditorAutoSetup(string fieldName)
		{
			if(!settings.IsType(type))
			{
				// The old data is read before the instance is replaced, so fields that match carry
				// over to the new type.
				DataObject old = settings.GetData();
				object newSetting = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseControlHUDElementSetting));
				
				if(newSetting is BaseControlHUDElementSetting)
				{
					settings = (BaseControlHUDElementSetting) newSetting;
					settings.SetData(old);
				}
				else
				{
					settings = new ControlControlHUDElementSetting();
					settings.SetData(old);
					
					// Setting the type to the fallback's name makes the next check match, so a
					// failed creation is not retried on every call.
					type = settings.GetType().ToString();
				}
			}
		}

		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			base.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
			
			settings.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
		}
		
		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			settings.CreateLabels(ref label, displayBounds, box, call);
		}

		public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return settings.CheckClick(user, position, releasedAfter, ref clickConsumed);
		}

		public override void EditorCheck()
		{
			settings.EditorCheck();
		}
		
		public override void EditorTypeChangeCheck()
		{
			type = settings.GetType().ToString();
		}
	}
}
