/*
 * Holds the project's languages. The index of a language is its ID: GameHandler.Language holds the
 * current one, and every per-language text array has one entry per language, in this order. If the
 * project asset has no saved languages, one default language ("English") is created, so that
 * per-language content always has at least one entry.
 */
using UnityEngine;

namespace Makinom
{
	public class LanguagesSettings : BaseListSettings<Language>
	{
		[EditorHelp("Initial Language", "Select the language that will be used when the game starts.\n" +
			"If the save game settings store the language option, the last used language is used instead.", "")]
		[EditorInfo(DataType.LanguageID)]
		public int initialLanguage = 0;

		public LanguagesSettings(ProjectAsset project) : base()
		{
			LoadProject(project);
			// No loaded data? Then create a default language.
			if(this.data.Length == 0)
			{
				this.data = new Language[] { new Language("English") };
			}
			SetRealIDs(this.data);
		}

		public override Language CreateNew(string name)
		{
			return new Language(name);
		}

		public override string Filename
		{
			get { return "languages"; }
		}

		public override object Type
		{
			get { return DataType.Language; }
		}

		public override bool HasGeneralSettings
		{
			get { return true; }
		}


		/*
		============================================================================
		Language functions
		============================================================================
		*/
		/// <summary>
		/// The language the game starts with: the language stored in PlayerPrefs ('languageID',
		/// written by GameHandler.Language when the save game settings store the language option),
		/// else the initial language; an ID outside the list gives the first language.
		/// </summary>
		public int GetInitialLanguage()
		{
			int language = this.initialLanguage;
			if(Maki.SaveGameMenu != null &&
				Maki.SaveGameMenu.storeOptionLanguage &&
				PlayerPrefs.HasKey("languageID"))
			{
				language = PlayerPrefs.GetInt("languageID", language);
			}
			if(language < 0 || language >= this.data.Length)
			{
				language = 0;
			}
			return language;
		}

		/// <summary>
		/// The short name of a language; an index outside the list gives a 'not found' text.
		/// </summary>
		public string GetShortName(int index)
		{
			if(index >= 0 && index < this.data.Length)
			{
				return this.data[index].ShortName;
			}
			return this.Type + "(" + index + ") not found";
		}

		public string GetDescription(int index)
		{
			if(index >= 0 && index < this.data.Length)
			{
				return this.data[index].Description;
			}
			return this.Type + "(" + index + ") not found";
		}

		/// <summary>
		/// The icon of a language, or null for an index outside the list.
		/// </summary>
		public Texture GetIcon(int index)
		{
			if(index >= 0 && index < this.data.Length)
			{
				return this.data[index].Icon;
			}
			return null;
		}
	}
}
