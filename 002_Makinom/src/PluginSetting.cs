/*
 * A plugin entry of the project: a name and the plugin used, chosen by its class name (type) with
 * that class's settings. Without a type (e.g. the default 'No Plugin' entry) there are no settings
 * and the entry does nothing.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class PluginSetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this plugin.", "")]
		[EditorInfo("Plugin Settings", "Select the plugin and define its settings.", "", expandWidth = true)]
		public string name = "";

		[EditorHelp("Plugin", "Select the plugin's class (a class deriving from 'BasePluginSettings').", "")]
		[EditorInfo(settingBaseType = typeof(BasePluginSettings), settingAutoSetup = "settings", endFoldout = true)]
		public string type = "";

		public BasePluginSettings settings = null;

		public PluginSetting()
		{
		}

		public PluginSetting(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Creates the plugin's settings for the type when they are of another class (keeping what
		/// both classes share). An empty type removes the settings; an unknown type is logged and
		/// leaves the settings as they are.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if(string.IsNullOrEmpty(this.type))
			{
				this.settings = null;
			}
			else if(this.settings == null || !this.settings.IsType(this.type))
			{
				DataObject data = this.settings != null ? this.settings.GetData() : null;
				object instance = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BasePluginSettings));
				if(instance is BasePluginSettings)
				{
					this.settings = (BasePluginSettings)instance;
					if(data != null)
					{
						this.settings.SetData(data);
					}
				}
				else
				{
					Debug.LogWarning("Plugin '" + this.name + "': the class '" + this.type + "' wasn't found.");
				}
			}
		}
	}
}
