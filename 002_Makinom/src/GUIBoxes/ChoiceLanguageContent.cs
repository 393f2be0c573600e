/*
 * The content of a dialogue choice for one language: text and icon, an optional info text shown
 * with it and an optional title above it. Actor text codes are replaced for the speaker.
 */
using System;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class ChoiceLanguageContent : BaseData
	{
		[EditorHelp("Text", "The text of the choice.", "")]
		[EditorInfo(isTextArea = true)]
		public string name = "";

		[EditorHelp("Icon", "The icon of the choice.", "")]
		public AssetSource<Texture> icon = new AssetSource<Texture>();

		[EditorHelp("Add Info", "An info text is displayed with the choice.", "")]
		[EditorInfo(separator = true)]
		public bool addInfo = false;

		[EditorHelp("Info Text", "The info text of the choice.", "")]
		[EditorLayout("addInfo", true, endCheckGroup = true)]
		public string infoText = "";

		[EditorHelp("Add Title", "A title is displayed above the choice.", "")]
		[EditorInfo(separator = true)]
		public bool addTitle = false;

		[EditorHelp("Title Text", "The title of the choice.", "")]
		[EditorLayout("addTitle", true)]
		public string titleText = "";

		[EditorHelp("Title Icon", "The icon of the title.", "")]
		[EditorLayout(endCheckGroup = true)]
		public AssetSource<Texture> titleIcon = new AssetSource<Texture>();

		public ChoiceLanguageContent()
		{
		}

		/// <summary>
		/// A new choice with the texts for the schematic's actor (actorID -1: no speaker).
		/// </summary>
		public ChoiceContent GetChoiceContent(Schematic schematic, int actorID)
		{
			ChoiceContent choice = new ChoiceContent(new GUIContent(
				TextHelper.ReplaceActorSpecials(this.name, schematic, actorID), (Texture)this.icon));
			if(this.addInfo)
			{
				choice.Info = TextHelper.ReplaceActorSpecials(this.infoText, schematic, actorID);
			}
			if(this.addTitle)
			{
				choice.Title = new GUIContent(
					TextHelper.ReplaceActorSpecials(this.titleText, schematic, actorID), (Texture)this.titleIcon);
			}
			return choice;
		}
	}
}
