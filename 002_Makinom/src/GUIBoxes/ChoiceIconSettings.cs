/*
 * The icon displayed at the currently selected choice of a GUI box (e.g. an arrow left of it).
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class ChoiceIconSettings : BaseData
	{
		[EditorHelp("Show Choice Icon", "An icon is displayed at the selected choice.", "")]
		public bool show = false;

		[EditorHelp("Icon", "The texture used as choice icon.", "")]
		[EditorLayout("show", true)]
		public AssetSource<Texture> icon = new AssetSource<Texture>();

		[EditorHelp("Size", "The size of the icon (width, height).", "")]
		public Vector2 size = new Vector2(16, 16);

		[EditorHelp("Offset", "The offset of the icon to the anchor of the choice.", "")]
		public Vector2 offset = new Vector2(-20, 0);

		[EditorHelp("Anchor", "The position of the choice the icon is placed at.", "")]
		[EditorLayout(endCheckGroup = true)]
		public TextAnchor anchor = TextAnchor.MiddleLeft;

		public ChoiceIconSettings()
		{
		}

		/// <summary>
		/// Draws the icon at the choice's bounds (IMGUI, inside the box's group).
		/// </summary>
		public void Show(Rect choiceBounds)
		{
			Texture texture = this.icon;
			if(this.show && texture != null)
			{
				Vector2 pos = GUIHelper.GetRectAnchor(choiceBounds, this.anchor) + this.offset;
				Rect r = new Rect(pos.x, pos.y, this.size.x, this.size.y);
				GUIHelper.GetRectAnchor(ref r, -r.width, -r.height, this.anchor);
				GUI.DrawTexture(r, texture);
			}
		}
	}
}
