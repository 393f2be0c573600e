/*
 * Holds the project's list of GUI box settings together with project-wide defaults that each box
 * may override: skins, sounds, inactive tinting, Ok/Cancel buttons, choice headers, portrait
 * position and choice icons. The constructor loads the stored list from the project, makes sure at
 * least one entry exists and then assigns IDs, so index 0 is always present afterwards. Editor
 * popups get names that can be prefixed with their GUI layer, and Create builds a runtime GUI box
 * from a chosen entry.
 */
using Makinom;
using UnityEngine;
using Makinom.UI;


namespace Makinom{
	public class GUIBoxesSettings :  BaseListSettings<GUIBoxSetting>
	{
		#region Settings Pages
		[EditorInfo("Default GUI Skins", 
		            "Select the Unity GUISkins used to display GUI boxes.\n"+
		            "This settings can be overridden by each GUI box individually."
		            , "",endFoldout=true)]
		public GUIBoxSkins skins = new GUIBoxSkins();
		
		[EditorInfo("Default Audio Settings", 
		            "The audio clips played when interacting with menus or dialogues (e.g. cursor move, accept).\n"+
		            "You can set the volume of every clip.\n"+
		            "This settings can be overridden by each GUI box individually."
		            ,"",endFoldout=true)]
		public MenuAudioClips audio = new MenuAudioClips();
		
		[EditorInfo("Default Inactive Colors", 
		            "GUI boxes that aren't focused (e.g. parts of menus or shops currently not in use) can be tinted to give the user a better visual feedback of which box he is controlling.\n"+
		            "This is only used for focusable (controlable) GUI boxes, i.e. HUDs or information menu/shop parts wont be tinted.\n"+
		            "This setting can be overridden by each GUI box individually."
		            ,"",endFoldout=true)]
		public InactiveColor inactive = new InactiveColor();
		
		[EditorInfo("Default Ok/Cancel Buttons",
						"The default 'Ok' and 'Cancel' buttons are used in all GUI boxes that don't override the default settings.\n"+
						"The buttons are used in dialogues, questions (e.g. load/save) and quantity selections."
		            ,"",endFoldout=true)]
		public GUIBoxButtons okCancel = new GUIBoxButtons();
		
		[EditorInfo("Default Choice Header Settings",
						"The default choice header settings.\n"+
						"Header texts can optionally be displayed above choice buttons in dialogues.These settings can be overridden by each GUI box individually."
		            ,"",endFoldout=true)]
		public HeaderSettings headerSettings = new HeaderSettings();
		
		[EditorInfo("Default Portrait Position",
						"The default position of speaker portraits.\n"+
						"This setting can be overridden by GUI boxes and the portrait settings in dialogue nodes."
		            ,"",endFoldout=true)]
		public PortraitPosition portraitPosition = new PortraitPosition();
		
		[EditorInfo("Default Choice Icon Settings",
						"The default choice icon settings.\n"+
						"The choice icon is displayed at a currently selected choice."
		            ,"",endFoldout=true)]
		public ChoiceIconSettings choiceIcon = new ChoiceIconSettings();
		#endregion
		
		/// <summary>
		/// Order matters: the fallback entry is added before SetRealIDs, so the ID step also covers
		/// it, and an empty project ends up with a single entry named Default.
		/// </summary>
		public GUIBoxesSettings(ProjectAsset project) {
			LoadProject(project);
			
			// create new element if needed
			if(data.Length == 0) data = new GUIBoxSetting[] {new GUIBoxSetting("Default")};
			
			// set IDs
			SetRealIDs(data);
		}
		
		public override GUIBoxSetting CreateNew(string name)
		{
			return new GUIBoxSetting(name);
		}
		
		public override string Filename{
			get{return "guiBoxes";}
		}
		
		public override object Type{
			get{return DataType.GUIBoxes;}
		}
		
		public override bool HasGeneralSettings{
			get{return true;}
		}
		
		/// <summary>
		/// With the editor option on and indices requested, each name is prefixed with its GUI
		/// layer name and index, e.g. entry 2 named Menu on a layer named Main gives "Main/2:
		/// Menu". With the option on but no index, the plain names are used; with the option off,
		/// the base GetNames result is returned.
		/// </summary>
		public override string[] GetTypedNames(bool addIndex)
		{
			if(Maki.EditorSettings.popupTypedGUIBox)
			{
				string[] s = new string[data.Length];
				for(int i=0; i<s.Length; i++)
				{
					if(addIndex) s[i] = Maki.GUILayers.GetName(data[i].layerID)+"/"+i+": "+data[i].Name;
					else s[i] = data[i].Name;
				}
				return s;
			}
			return GetNames(addIndex);
		}
		
		/// <summary>
		/// There is no range check, so index must lie within the list or the array access throws.
		/// </summary>
		public GUIBox Create(int index)
		{
			return new GUIBox(data[index]);
		}
	}
}
