/*
 * An element of a tooltip HUD. It wraps one swappable settings object, named by the class name in
 * type, and passes change registration, label creation, click checks and editor checks on to it.
 * EditorAutoSetup replaces the settings when they don't match type (carrying their data over), and
 * EditorTypeChangeCheck sets type from the settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public class TooltipHUDElement : BaseHUDElement
	{
		[EditorHelp("Element Type", "Select the type of this tooltip HUD element:", "")]
		[EditorInfo(settingBaseType = typeof(BaseTooltipHUDElementSetting), settingAutoSetup = "settings")]
		public string type = typeof(ValueBarTooltipHUDElementSetting).ToString();

		[EditorInfo(separator = true)]
		public BaseTooltipHUDElementSetting settings = new ValueBarTooltipHUDElementSetting();

		public TooltipHUDElement()
		{
		}

		/// <summary>
		/// Without a nested "settings" entry, the settings' values are read from the element's own
		/// data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(!data.Contains<DataObject>("settings"))
			{
				EditorAutoSetup("settings");
				settings.SetData(data);
			}
		}

		/// <summary>
		/// Replaces the settings by an instance of the class type names, keeping the shared data; a
		/// name that gives no tooltip setting falls back to the value bar and type follows it.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if(!settings.IsType(type))
			{
				DataObject data = settings.GetData();
				object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseTooltipHUDElementSetting));
				if(obj is BaseTooltipHUDElementSetting)
				{
					settings = (BaseTooltipHUDElementSetting)obj;
					settings.SetData(data);
				}
				else
				{
					settings = new ValueBarTooltipHUDElementSetting();
					settings.SetData(data);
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
