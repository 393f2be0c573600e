/*
 * One language of the project. Its name, short name, description and icon are its own (a language
 * is named the same in every language); the entry's index is the language ID that GameHandler's
 * Language and every per-language text array (LanguageContent, string[] texts) use.
 */
using UnityEngine;

namespace Makinom
{
	public class Language : BaseIndexData, IContentSimple
	{
		[EditorHelp("Name", "The name of this language.", "")]
		[EditorInfo("Base Settings", "Set the name, short name, description and icon of this language.", expandWidth = true)]
		public string name = "";

		[EditorHelp("Short Name", "The short name of this language.\nThe name is used if no short name is defined.", "")]
		[EditorInfo(expandWidth = true)]
		public string shortName = "";

		[EditorHelp("Description", "The description of this language.", "")]
		[EditorInfo(isTextArea = true)]
		public string description = "";

		[EditorHelp("Icon", "Select the icon of this language.", "")]
		[EditorInfo(endFoldout = true)]
		public AssetSource<Texture> icon = new AssetSource<Texture>();

		public Language()
		{
		}

		public Language(string name)
		{
			this.name = name;
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// an icon stored in an older form (e.g. a resource name) is read by the asset source
			this.icon.Upgrade(data, "icon");
		}


		/*
		============================================================================
		Content
		============================================================================
		*/
		public int ID
		{
			get { return this.realID; }
		}

		public override string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// The short name, or the name when no short name is defined.
		/// </summary>
		public string ShortName
		{
			get { return this.shortName == "" ? this.name : this.shortName; }
		}

		public string Description
		{
			get { return this.description; }
		}

		/// <summary>
		/// The text code that displays this language's icon in texts.
		/// </summary>
		public string IconTextCode
		{
			get { return TextCode.LanguageIcon + this.realID + TextCode.CloseTag; }
		}

		public Texture Icon
		{
			get
			{
				return this.icon;
			}
		}

		/// <summary>
		/// A new GUI content of the name, icon and (as tooltip) description.
		/// </summary>
		public GUIContent GUIContent
		{
			get { return new GUIContent(this.name, this.Icon, this.description); }
		}
	}
}
