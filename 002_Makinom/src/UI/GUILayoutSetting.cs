/*
 * Editor data for one named GUI layout: type stores the name of the settings class and settings
 * holds the matching instance, with the list layout as the default. EditorAutoSetup keeps the two
 * in step.
 */
namespace Makinom.UI
{
	public class GUILayoutSetting : BaseIndexData
	{
		[EditorHelp("Name","The name of the GUI layout.","")]
		[EditorInfo("GUI Layout Settings","GUI layouts are used to arrange GUI boxes when displayed, e.g. multiple boxes of a 'Combatant' HUD.\nLayouts can be shared by multiple sources (e.g. arranging GUI boxes of multiple HUDs) or used for individual sources. This is defined where the layout is used.","",expandWidth=true)]
		public string name = "";
		
		[EditorHelp("Layout Type","Select which type of layout is used:","")]
		[EditorInfo(settingBaseType=typeof(GUIBaseLayoutSettings),settingAutoSetup="settings",endFoldout=true)]
		public string type = typeof(GUIListLayoutSettings).ToString();
		
		public GUIBaseLayoutSettings settings = new GUIListLayoutSettings();
		
		public GUILayoutSetting(){}
		public GUILayoutSetting(string name){this.name = name;}
		
		public override string Name{get{return name;}}
		
		public override void EditorAutoSetup(string fieldName)
		{
			// When the type string no longer matches the instance, a new instance of that type
			// receives the old instance's data, so values carry over across type changes. If the
			// type cannot produce a GUIBaseLayoutSettings, the code falls back to the list layout
			// and rewrites type to match it.
			if(settings == null || !settings.IsType(type))
			{
				DataObject data = settings != null ? settings.GetData() : null;
				// create new settings instance
				object o = ReflectionTypeHandler.Instance.CreateInstance(type,typeof(GUIBaseLayoutSettings));
				if(o is GUIBaseLayoutSettings)
				{
					settings = (GUIBaseLayoutSettings)o;
					settings.SetData(data);
				}
				else
				{
					settings = new GUIListLayoutSettings();
					settings.SetData(data);
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
