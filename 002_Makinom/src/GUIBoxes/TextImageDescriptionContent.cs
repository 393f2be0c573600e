/*
 * A name, an icon and a description for one language (e.g. a content button's text per
 * language). Text codes in name and description are replaced when they are read.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class TextImageDescriptionContent : BaseData
	{
		[EditorHelp("Name", "The name that will be displayed.", "")]
		public string name = "";

		[EditorHelp("Icon", "The icon that will be displayed.", "")]
		public AssetSource<Texture> icon = new AssetSource<Texture>();

		[EditorHelp("Description", "The description (e.g. used in tooltips).", "")]
		[EditorInfo(isTextArea = true)]
		public string description = "";

		public TextImageDescriptionContent()
		{
		}

		public string GetName()
		{
			return TextHelper.ReplaceSpecials(this.name, Maki.Game.Variables);
		}

		public string GetDescription()
		{
			return TextHelper.ReplaceSpecials(this.description, Maki.Game.Variables);
		}

		public Texture GetIcon()
		{
			return this.icon;
		}

		public GUIContent GetContent()
		{
			return new GUIContent(this.GetName(), this.GetIcon(), this.GetDescription());
		}
	}
}
