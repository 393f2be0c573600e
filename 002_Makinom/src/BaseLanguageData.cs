/*
 * Base of list entries whose name, short name, description and icon are given per language
 * (scene objects, scene object types, ...). languageInfo holds one LanguageContent per language,
 * in the order of the project's languages; the properties give the current language's texts and
 * fall back to the first language when the current one has no entry.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public abstract class BaseLanguageData : BaseIndexData
	{
		public LanguageContent[] languageInfo = new LanguageContent[0];

		public BaseLanguageData()
		{
			this.languageInfo = LanguageContent.Create("");
		}

		public BaseLanguageData(string name)
		{
			this.languageInfo = LanguageContent.Create(name);
		}

		/// <summary>
		/// The content of the current language, else of the first language, else null.
		/// </summary>
		protected LanguageContent Content
		{
			get
			{
				if(this.languageInfo == null || this.languageInfo.Length == 0)
				{
					return null;
				}
				int language = Maki.Game.Language;
				if(language < 0 || language >= this.languageInfo.Length ||
					this.languageInfo[language] == null)
				{
					language = 0;
				}
				return this.languageInfo[language];
			}
		}

		public override string Name
		{
			get
			{
				LanguageContent content = this.Content;
				return content != null ? content.GetName() : "";
			}
		}

		/// <summary>
		/// The short name, or the name when no short name is given.
		/// </summary>
		public virtual string ShortName
		{
			get
			{
				LanguageContent content = this.Content;
				return content != null ? content.GetShortName() : "";
			}
		}

		public virtual string Description
		{
			get
			{
				LanguageContent content = this.Content;
				return content != null ? content.GetDescription() : "";
			}
		}

		public virtual Texture Icon
		{
			get
			{
				LanguageContent content = this.Content;
				return content != null ? content.GetIcon() : null;
			}
		}

		/// <summary>
		/// A new GUI content of the name, icon and (as tooltip) description.
		/// </summary>
		public virtual GUIContent GUIContent
		{
			get
			{
				LanguageContent content = this.Content;
				return content != null ? content.GetContent() : new GUIContent("");
			}
		}
	}
}
