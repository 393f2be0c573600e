/*
 * Keeps the project's list of plugin settings and seeds a single "No Plugin" entry when the stored
 * list is empty. It forwards the initialize, new game and load game calls to each entry's
 * settings, skipping entries that have no settings.
 */
using UnityEngine;
using System;

namespace Makinom
{
	public class PluginsSettings : BaseListSettings<PluginSetting>
	{
		public PluginsSettings(ProjectAsset project)
		{
			LoadProject(project);
			if(data.Length == 0)
			{ data = new [] { new PluginSetting("No Plugin") }; }
			SetRealIDs(data);
		}
		
		public override PluginSetting CreateNew(string name) {return new PluginSetting(name);}
		
		public override string Filename { get {return "plugins";} }
		
		public override object Type { get {return DataType.Plugin;} }
		
		/// <summary>
		/// Matches the exact runtime type, so a subclass of the requested type does not match; the
		/// first match is returned, or null if there is none.
		/// </summary>
		public BaseData Get(System.Type type)
		{
			for(int i = 0; i < data.Length; i++)
			{ if(data[i].settings != null && type.Equals(data[i].settings.GetType()))
				{ return data[i].settings; } }
			return null;
		}
		
		public void OnInitialize()
		{
			for(int i = 0; i < data.Length; i++)
			{ if(data[i].settings != null) {data[i].settings.OnInitialize();} }
		}
		
		public void OnNewGame()
		{
			for(int i = 0; i < data.Length; i++)
			{ if(data[i].settings != null) {data[i].settings.OnNewGame();} }
		}
		
		public void OnLoadGame()
		{
			for(int i = 0; i < data.Length; i++)
			{ if(data[i].settings != null) {data[i].settings.OnLoadGame();} }
		}
	}
}
