/*
 * An optional own skin of a choice (legacy GUI): the choice is drawn with it instead of the box's
 * skin, and selected with the selected skin when one is set.
 */
using System;
using UnityEngine;

namespace Makinom.UI
{
	[Serializable]
	public class CustomChoiceSkin : BaseData
	{
		[EditorHelp("Use Custom Skin", "The choice uses its own GUISkin.", "")]
		public bool useSkin = false;

		[EditorHelp("GUI Skin", "The GUISkin used to display the choice.", "")]
		[EditorLayout("useSkin", true)]
		public AssetSource<GUISkin> skin = new AssetSource<GUISkin>();

		[EditorHelp("Selected Skin", "The GUISkin used to display the selected choice.\nIf none is selected, the GUI box's selected skin is used.", "")]
		[EditorLayout(endCheckGroup = true)]
		public AssetSource<GUISkin> selectSkin = new AssetSource<GUISkin>();

		public CustomChoiceSkin()
		{
		}

		/// <summary>
		/// Gives the choice this skin, if used.
		/// </summary>
		public void SetSkin(ChoiceContent choice)
		{
			if(choice != null && this.useSkin)
			{
				choice.customSkin = this.skin;
				choice.customSelectSkin = this.selectSkin;
			}
		}
	}
}
