/*
 * Turns content data into menu choice entries according to a chosen layout, and holds GUI layer
 * and portrait type settings. ContentLayout builds each choice from one of four sources: the plain
 * name, the icon, both, or a per-language template whose text codes GetText and GetInfo fill in.
 * It then sets the description, the optional info and the layout's skin. GUILayerSetting picks the
 * matrix a layer draws with: the full-screen matrix, its own lazily built UIMatrix, or the global
 * one. It uses the matching revert matrix to map screen, world and default-GUI points into layer
 * coordinates.
 */
using System;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// The text and infoText arrays hold one template per language and are indexed by the current
	/// game language, so Custom layouts need an entry at that index.
	/// </summary>
	public class ContentLayout : BaseData{

		[EditorHelpAttribute("Content Text", "The text used to display the content.", "")]
		[EditorInfoAttribute (isTextArea = true, separator = true, label = "%n = name, %sn = short name, %d = description, %i = icon\n%tn = type name, %tsn = type short name, %td = type description, %ti = type icon\n%l = level up costs, % = info (e.g. quantity, use costs)")]
		[EditorArrayAttribute (DataType.Language, foldout = true, languageFoldout = true)]
		[EditorLayoutAttribute ("type", ContentLayoutType.Custom, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] text;

		[EditorHelpAttribute("Info Text", "The text used to display the info.", "")]
		[EditorInfoAttribute (isTextArea = true, separator = true, label = "%n = name, %sn = short name, %d = description, %i = icon\n%tn = type name, %tsn = type short name, %td = type description, %ti = type icon\n%l = level up costs, % = info (e.g. quantity, use costs)")]
		[EditorArrayAttribute (DataType.Language, foldout = true, languageFoldout = true)]
		[EditorLayoutAttribute (endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] infoText;

		[EditorHelpAttribute("Content Type", "Select the content type:\n- Text: Only texts will be displayed.\n- Icon: Only icons will be displayed.\n- Both: Text and icons will be displayed.\n- Custom: Define the layout in a text area using text codes.", "")]
		public ContentLayoutType type = ContentLayoutType.Both;
		[EditorHelpAttribute("Info Type", "Select the info type:\n- None: No info will be displayed.\n- Info: The info (e.g. quantity, use costs, price) will be displayed.\n- Level Up Costs: The level up costs (abilities, equipment) will be displayed.\n- Custom: Define the info in a text area using text codes.", "")]
		public ContentLayoutInfoType infoType = ContentLayoutInfoType.Info;

		[EditorHelpAttribute("Hide Empty Info", "The info text will not be displayed if the actual info is empty, i.e. if the content displayed through the '%' or '%l' text codes is empty.\nE.g. use this to not display custom info texts that display more than text codes for unequip or back buttons.", "")]
		[EditorLayoutAttribute("infoType", ContentLayoutInfoType.Custom)]
		public bool hideEmptyInfo = false;

		[EditorInfoAttribute (separator=true)]
		public Makinom.UI.CustomChoiceSkin customSkin = new Makinom.UI.CustomChoiceSkin();

		public ContentLayout(){}
		public ContentLayout(ContentLayoutType type, ContentLayoutInfoType infoType){
			this.type = type;
			this.infoType = infoType;
		}

		/// <summary>
		/// Fills the current language's template, and returns a template with no '%' unchanged. The
		/// bare '%' is matched only where no other code matches, so it does not strip the leading
		/// sign from every other code, and a '%' inside a filled-in value stays. E.g. with name
		/// 'Potion' and info '3', the template '%n x%' becomes 'Potion x3'. Codes whose value is
		/// empty simply vanish.
		/// </summary>
		private string GetText(string name, string shortName, string desc, string icon, string typeName, string typeShortName, string typeDesc, string typeIcon, string lvlInfo, string info){
			if ( text[Maki.Game.Language].Contains("%") ){
				return this.ReplaceCodes(text[Maki.Game.Language],name,shortName,desc,icon,typeName,typeShortName,typeDesc,typeIcon,lvlInfo,info);
			}else{
				return text[Maki.Game.Language];
			}
		}
		private string ReplaceCodes(string template, string name, string shortName, string desc, string icon, string typeName, string typeShortName, string typeDesc, string typeIcon, string lvlInfo, string info){
			string[] codes = {"%tsn","%tn","%td","%ti","%sn","%n","%d","%i","%l","%"};
			string[] values = {typeShortName,typeName,typeDesc,typeIcon,shortName,name,desc,icon,lvlInfo,info};
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int i = 0;
			while ( i < template.Length ){
				int k = -1;
				if ( template[i] == '%' ){
					for ( int j = 0; j < codes.Length; j++ ){
						if ( string.CompareOrdinal(template, i, codes[j], 0, codes[j].Length) == 0 ){ k = j; break; }
					}
				}
				if ( k >= 0 ){ sb.Append(values[k]); i += codes[k].Length; }
				else { sb.Append(template[i]); i++; }
			}
			return sb.ToString();
		}
		/// <summary>
		/// Returns an empty string only when hideEmptyInfo is set and both info and lvlInfo are
		/// empty. Otherwise it fills the current language's info template the same way GetText
		/// fills the content text.
		/// </summary>
		private string GetInfo(string name, string shortName, string desc, string icon, string typeName, string typeShortName, string typeDesc, string typeIcon, string lvlInfo, string info){
			if ( (!hideEmptyInfo || info != "") || lvlInfo != "" ){
				if ( infoText[Maki.Game.Language].Contains("%") ){
					return this.ReplaceCodes(infoText[Maki.Game.Language],name,shortName,desc,icon,typeName,typeShortName,typeDesc,typeIcon,lvlInfo,info);
				}else{
					return infoText[Maki.Game.Language];
				}
			}else return "";
		}

		/// <summary>
		/// The array overload already applies the layout's skin, so the button's own SetSkin runs
		/// after it.
		/// </summary>
		public ChoiceContent GetChoiceContent(ContentButton info) {
			ChoiceContent content = this.GetChoiceContent(info.button);
			info.customSkin.SetSkin(content);
			return content;
		}
		/// <summary>
		/// Only the entry at the current language index is read. The result stays null if type
		/// matches none of the four branches, and then description, info and skin are skipped.
		/// </summary>
		public ChoiceContent GetChoiceContent(TextImageDescriptionContent[] info){
			ChoiceContent content = null;
			if ( type == ContentLayoutType.Text){
				content = new ChoiceContent(new GUIContent(info[Maki.Game.Language].GetName()));
			}else if ( ContentLayoutType.Icon == type ){
				content = new ChoiceContent(new GUIContent(info[Maki.Game.Language].GetIcon()));
			}else if ( ContentLayoutType.Both == type ){
				content = new ChoiceContent(info[Maki.Game.Language].GetContent());
			}else if ( ContentLayoutType.Custom == type ){
				// The name fills both %n and %sn, and %i becomes TextCode.ContentIcon while the
				// real icon is stored in ContentIcon. Type, level-up and info codes are replaced
				// with empty strings.
				TextImageDescriptionContent c = info[Maki.Game.Language];
				content = new ChoiceContent(new GUIContent(this.GetText(c.GetName(),c.GetName(),c.GetDescription(),TextCode.ContentIcon,"","","","","","")));
				content.ContentIcon = c.GetIcon();
			}
				
			if ( content != null ){
				TextImageDescriptionContent c = info[Maki.Game.Language];
				content.description = c.GetDescription();
				// Info is set here only for the Custom info type; other info types leave Info
				// untouched in this method.
				if( ContentLayoutInfoType.Custom == infoType ){
					content.Info = this.GetInfo(c.GetName(),c.GetName(),c.GetDescription(),TextCode.ContentIcon,"","","","","","");
				}
				this.customSkin.SetSkin(content);
			}
			return content;
		}
		/// <summary>
		/// Uses the same branch selection as the language-array overload, but reads the content
		/// directly and fills %i with the content's IconTextCode, without setting ContentIcon.
		/// </summary>
		public ChoiceContent GetChoiceContent(IContentSimple content){
			ChoiceContent choice = null;
			if ( type == ContentLayoutType.Text){
				choice = new ChoiceContent(new GUIContent(content.Name));
			}else if ( ContentLayoutType.Icon == type ){
				choice = new ChoiceContent(new GUIContent(content.Icon));
			}else if ( ContentLayoutType.Both == type ){
				choice = new ChoiceContent(new GUIContent(content.GUIContent));
			}else if ( ContentLayoutType.Custom == type ){
				choice = new ChoiceContent(new GUIContent(this.GetText(content.Name,content.ShortName,content.Description,content.IconTextCode,"","","","","","")));
			}
			
			if ( choice != null ){
				choice.description = content.Description;
				if( ContentLayoutInfoType.Custom == infoType ){
					choice.Info = this.GetInfo(content.Name,content.ShortName,content.Description,content.IconTextCode,"","","","","","");
				}
				this.customSkin.SetSkin(choice);
			}
			return choice;
		}
		/// <summary>
		/// Differs from the simple overload by filling %tn, %tsn, %td and %ti from the content's
		/// TypeContent, which is read only in the Custom branches.
		/// </summary>
		public ChoiceContent GetChoiceContent(IContent content){
			ChoiceContent choice = null;
			if ( type == ContentLayoutType.Text){
				choice = new ChoiceContent(new GUIContent(content.Name));
			}else if ( ContentLayoutType.Icon == type ){
				choice = new ChoiceContent(new GUIContent(content.Icon));
			}else if ( ContentLayoutType.Both == type ){
				choice = new ChoiceContent(new GUIContent(content.GUIContent));
			}else if ( ContentLayoutType.Custom == type ){
				IContentSimple t = content.TypeContent;
				choice = new ChoiceContent(new GUIContent(this.GetText(content.Name,content.ShortName,content.Description,content.IconTextCode,t.Name,t.ShortName,t.Description,t.IconTextCode,"","")));
			}
				
			if ( choice != null ){
				choice.description = content.Description;
				if( ContentLayoutInfoType.Custom == infoType ){
					IContentSimple t = content.TypeContent;
					choice.Info = this.GetInfo(content.Name,content.ShortName,content.Description,content.IconTextCode,t.Name,t.ShortName,t.Description,t.IconTextCode,"","");
				}
				this.customSkin.SetSkin(choice);
			}
			return choice;
		}
	}

	/// <summary>
	/// uiMatrix is created only when useOwnScale is set and useFullScreen is not. The UIMatrix and
	/// Matrix4x4 getters build it lazily on first use.
	/// </summary>
	public class GUILayerSetting : BaseIndexData{
		private UIMatrix uiMatrix;
		[EditorHelpAttribute("Name", "The name of the GUI layer.\nGUI layers are used to organize the order of GUI box displays and to allow filtering GUI boxes in lists.", "")]
		[EditorInfoAttribute("GUI Layer Settings", "GUI layers are used to organize the order of GUI box displays and to allow filtering GUI boxes in lists.", "", expandWidth = true)]
		public string name = "";

		[EditorHelpAttribute("Screen Fader", "The screen fader will be displayed after this GUI layer (and before the next).\nIf no GUI layer is set to display the screen fader, it will be displayed after the last GUI layer.", "")]
		[EditorInfoAttribute(callbackAfter = "check:screenfader", endFoldout = true)]
		public bool isScreenFader = false;

		[EditorHelpAttribute("Use Full Screen", "This GUI layer will ignore the GUI settings defined in the 'Game Settings' and use the full screen for placement.\nThe GUI boxes and images on this layer will use 'Stretch to Fill' scaling without padding.", "")]
		[EditorInfoAttribute ("GUI Settings", "Define the GUI settings for this GUI layer.\nThe GUI layer can use the default GUI settings (defined in the 'Game Settings'), use full screen scale or custom scaling options.", "")]
		public bool useFullScreen = false;

		[EditorHelpAttribute("Own GUI Scale", "Use custom GUI scaling and anchoring for this GUI layer.\nIf disabled, the GUI settings defined in the 'Game Settings' will be used.", "")]
		[EditorLayoutAttribute("useFullScreen", false)]
		public bool useOwnScale = false;
		[EditorHelpAttribute("GUI Padding", "The padding added to GUI at the borders of the screen - left (x), top (y), right (z) and bottom (w).", "")]
		[EditorLayoutAttribute("useOwnScale", true)]
		public Vector4 guiPadding = Vector4.zero;
		[EditorHelpAttribute("GUI Scale Mode", "Select how the GUI will be changed to match different screen resolutions:\n- Stretch To Fill: The GUI will be stretched to fill the complete screen. The GUI always fits the screen, but can be distorted.\n- Scale And Crop: The GUI will be scaled to match the biggest value (width or height) of the screen. Some parts of the GUI can be placed outside of the screen.\n- Scale To Fit: The GUI will be scaled to match the smallest value (width or height) of the screen. The GUI always fits the screen.\n- No Scale: The GUI wont be scaled. Some parts of the GUI can be placed outside of the screen.", "")]
		public GUIScaleMode guiScaleMode = GUIScaleMode.StretchToFill;
		[EditorHelpAttribute("GUI Anchor", "Select the anchor of the GUI when scaling/placing for different resolutions and aspect ratios.", "")]
		[EditorInfoAttribute(endFoldout = true)]
		[EditorLayoutAttribute("guiScaleMode", GUIScaleMode.StretchToFill, elseCheckGroup = true, endCheckGroup = true, endGroups = 3)]
		public TextAnchor guiAnchor = TextAnchor.UpperLeft;

		public GUILayerSetting(){}
		public GUILayerSetting(string n){
			this.name = n;
		}

		public override string Name{get{return name;}}
		/// <summary>
		/// Builds the layer's own matrix from its padding, scale mode and anchor, and does nothing
		/// unless own scaling applies. During play CreateMatrix is also hooked to
		/// ScreenSizeChanged, so the matrix is rebuilt when the resolution changes. Outside play it
		/// is built once.
		/// </summary>
		public void InitializeMatrix(){
			if ( !this.useFullScreen && this.useOwnScale ){
				this.uiMatrix = new UIMatrix(this.guiPadding,this.guiScaleMode,this.guiAnchor);
				this.uiMatrix.CreateMatrix();
				if ( Application.isPlaying ){
					Maki.Core.ScreenSizeChanged += uiMatrix.CreateMatrix;
				}
			}
		}
		
		/// <summary>
		/// Returns the global UIMatrix for full-screen layers, so full-screen paths read
		/// Maki.Core's full-screen matrices instead, as GetPoint does.
		/// </summary>
		public UIMatrix UIMatrix{
			get{
				if ( !this.useFullScreen && this.useOwnScale ){
					if ( this.uiMatrix == null ){
						this.InitializeMatrix();
					}
					return this.uiMatrix;
				}else{
					return Maki.Core.UIMatrix;
				}
			}
		}
		
		/// <summary>
		/// useFullScreen is checked first, so it wins over useOwnScale when both are set.
		/// </summary>
		public Matrix4x4 Matrix4x4{
			get{
				if ( this.useFullScreen ){
					return Maki.Core.FullScreenMatrix;
				}else if ( this.useOwnScale ){
					if ( this.uiMatrix == null ){
						this.InitializeMatrix();
					}
					return this.uiMatrix.Matrix;
				}else{
					return Maki.Core.UIMatrix.Matrix;
				}
			}
		}
		
		/// <summary>
		/// Maps a point in default GUI coordinates into this layer: first through the global GUI
		/// matrix, then through the layer's revert matrix, which is the full-screen one for
		/// full-screen layers. For a layer on default settings, both matrices come from the same
		/// global UIMatrix. The Vector2 is widened with z 0, and z is dropped on return.
		/// </summary>
		public Vector2 GetPoint(Vector2 position){
			Matrix4x4 revertMatrix;
			if ( useFullScreen ){
				revertMatrix = Maki.Core.FullScreenRevertMatrix;
				return revertMatrix.MultiplyPoint3x4(Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(position));
			}else{
				revertMatrix = this.UIMatrix.RevertMatrix; 
				return revertMatrix.MultiplyPoint3x4(Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(position));
			}
		}
		
		public Vector3 GetPoint(Vector3 position){
			Matrix4x4 revertMatrix;
			if ( useFullScreen ){
				revertMatrix = Maki.Core.FullScreenRevertMatrix;
				return revertMatrix.MultiplyPoint3x4(Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(position));
			}else{
				revertMatrix = this.UIMatrix.RevertMatrix; 
				return revertMatrix.MultiplyPoint3x4(Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(position));
			}
		}
		
		/// <summary>
		/// Full-screen layers report Maki.Core.RealScale; all others report the scale of whatever
		/// UIMatrix returns.
		/// </summary>
		public Vector3 GetScale(){
			return this.useFullScreen ? Maki.Core.RealScale : this.UIMatrix.Scale;
		}
		
		/// <summary>
		/// Flips y from bottom-up screen coordinates to top-down GUI coordinates before reverting
		/// into the layer. E.g. with Screen.height 1080, y 100 becomes 980. Input z is replaced by
		/// 0.
		/// </summary>
		public Vector3 GetScreenPosition(Vector3 position){
			if ( this.useFullScreen ){
				return MakiCore.Instance.FullScreenRevertMatrix.MultiplyPoint3x4(new Vector3(position.x,Screen.height - position.y,0));
			}else{
				return this.UIMatrix.RevertMatrix.MultiplyPoint3x4(new Vector3(position.x,Screen.height - position.y,0));
			}
		}
		
		/// <summary>
		/// Projects with the game camera, flips y as GetScreenPosition does, and keeps the z that
		/// WorldToScreenPoint returns. Without a game camera it returns Vector3.zero.
		/// </summary>
		public Vector3 WorldToScreenPosition(Vector3 worldPosition){
			if ( Maki.Game.Camera != null ){
				Vector3 screenPos = Maki.Game.Camera.WorldToScreenPoint(worldPosition);
				screenPos.y = Screen.height - screenPos.y;
				if ( useFullScreen ){
					return MakiCore.Instance.FullScreenRevertMatrix.MultiplyPoint3x4(screenPos);
				}else{
					return this.UIMatrix.RevertMatrix.MultiplyPoint3x4(screenPos);
				}
			}else{
				return Vector3.zero;
			}
		}
	}
	
	
	

	/// <summary>
	/// A named portrait category; the Name override exposes the editable name through the base
	/// index data.
	/// </summary>
	public class PortraitType : BaseIndexData{
		[EditorHelpAttribute("Name", "The name of this portrait type.", "")]
		[EditorInfoAttribute("Base Settings", "Set the name of this portrait type.", "", expandWidth = true, endFoldout = true)]
		public string name = "";
		
		public PortraitType(){}
		public PortraitType(string name){
			this.name = name;
		}
		
		public override string Name{ get{ return name; } }
	}
}
