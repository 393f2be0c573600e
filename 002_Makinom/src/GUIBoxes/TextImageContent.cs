/*
 * A text with an optional image for one language (e.g. the content of an Ok button). Create
 * makes one entry per language, all with the same text.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class TextImageContent : BaseData
	{
		[EditorHelp("Text", "The text that will be displayed.", "")]
		[EditorInfo(isTextArea = true)]
		public string name = "";

		[EditorHelp("Image", "The image that will be displayed.", "")]
		public AssetSource<Texture> icon = new AssetSource<Texture>();

		public TextImageContent()
		{
		}

		public TextImageContent(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// One content per language, each with the given text.
		/// </summary>
		public static TextImageContent[] Create(string name)
		{
			TextImageContent[] content = new TextImageContent[Maki.Languages.Count];
			for(int i = 0; i < content.Length; i++)
			{
				content[i] = new TextImageContent(name);
			}
			return content;
		}

		public GUIContent GetContent()
		{
			return new GUIContent(TextHelper.ReplaceSpecials(this.name, Maki.Game.Variables), (Texture)this.icon);
		}

		public ChoiceContent GetChoiceContent()
		{
			return new ChoiceContent(this.GetContent());
		}
	}
}
