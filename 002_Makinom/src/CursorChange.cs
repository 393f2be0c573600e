/*
 * A cursor change: while the mouse is over a scene object, the cursor shows the cursor texture
 * (with its hot spot); leaving the object resets it to the default cursor.
 */
using UnityEngine;

namespace Makinom
{
	public class CursorChange : BaseData
	{
		[EditorHelp("Change Cursor", "The cursor is changed while the mouse is over the object.", "")]
		public bool useCursor = false;

		[EditorHelp("Cursor Texture", "Select the texture used as cursor.", "")]
		[EditorLayout("useCursor", true, autoInit = true)]
		public AssetSource<Texture2D> texture = new AssetSource<Texture2D>();

		[EditorHelp("Hot Spot", "The offset from the top left of the texture used as the target point of the cursor.", "")]
		public Vector2 hotSpot = Vector2.zero;

		[EditorHelp("Cursor Mode", "Select how the cursor is rendered:\n" +
			"- Auto: The platform's cursor (hardware cursor where supported).\n" +
			"- Force Software: Always a software cursor.", "")]
		[EditorLayout(endCheckGroup = true)]
		public CursorMode cursorMode = CursorMode.Auto;

		public CursorChange()
		{
		}

		/// <summary>
		/// Shows the cursor texture (if the cursor is changed).
		/// </summary>
		public void SetCursor()
		{
			if(this.useCursor)
			{
				Texture2D cursor = this.texture;
				Cursor.SetCursor(cursor, this.hotSpot, this.cursorMode);
			}
		}

		/// <summary>
		/// Resets the cursor to the default cursor (if the cursor is changed).
		/// </summary>
		public void ResetCursor()
		{
			if(this.useCursor)
			{
				Cursor.SetCursor(null, Vector2.zero, this.cursorMode);
			}
		}
	}
}
