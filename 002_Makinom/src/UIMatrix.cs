/*
 * The matrix that maps GUI coordinates (designed for MakiCore's default screen size) to the real
 * screen, from a padding (left, top, right, bottom in screen pixels), a scale mode and an anchor.
 * RevertMatrix maps screen points back into GUI coordinates. CreateMatrix rebuilds both from the
 * current screen size; MakiCore calls it again through ScreenSizeChanged when the size changes.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class UIMatrix
	{
		private Vector4 padding;

		private GUIScaleMode scaleMode;

		private TextAnchor anchor;

		private Matrix4x4 matrix = Matrix4x4.identity;

		private Matrix4x4 revertMatrix = Matrix4x4.identity;

		private Vector3 scale = Vector3.one;

		public UIMatrix(Vector4 padding, GUIScaleMode scaleMode, TextAnchor anchor)
		{
			this.padding = padding;
			this.scaleMode = scaleMode;
			this.anchor = anchor;
		}

		/// <summary>
		/// GUI coordinates to screen coordinates.
		/// </summary>
		public Matrix4x4 Matrix
		{
			get { return this.matrix; }
		}

		/// <summary>
		/// Screen coordinates to GUI coordinates.
		/// </summary>
		public Matrix4x4 RevertMatrix
		{
			get { return this.revertMatrix; }
		}

		/// <summary>
		/// The scale of the matrix on x and y (z is 1).
		/// </summary>
		public Vector3 Scale
		{
			get { return this.scale; }
		}

		/// <summary>
		/// Builds the matrices for the current screen size. The GUI area is the screen without the
		/// padding. Stretch To Fill scales x and y each to fill that area; the other modes use one
		/// scale (the smaller side's for Scale To Fit, the larger side's for Scale And Crop, 1 for
		/// No Scale) and place the scaled GUI in the area by the anchor. E.g. a 1920x1080 design on
		/// a 1280x1024 screen with Scale To Fit and MiddleCenter gets scale 2/3 and is moved down
		/// by 152 pixels.
		/// </summary>
		public void CreateMatrix()
		{
			Vector2 design = MakiCore.Instance.DefaultScreenSize;
			if(design.x <= 0)
			{
				design.x = Screen.width;
			}
			if(design.y <= 0)
			{
				design.y = Screen.height;
			}

			float areaWidth = Screen.width - this.padding.x - this.padding.z;
			float areaHeight = Screen.height - this.padding.y - this.padding.w;
			float scaleX = design.x > 0 ? areaWidth / design.x : 1;
			float scaleY = design.y > 0 ? areaHeight / design.y : 1;
			Vector3 offset = new Vector3(this.padding.x, this.padding.y, 0);

			if(GUIScaleMode.StretchToFill != this.scaleMode)
			{
				float uniform = 1;
				if(GUIScaleMode.ScaleToFit == this.scaleMode)
				{
					uniform = Mathf.Min(scaleX, scaleY);
				}
				else if(GUIScaleMode.ScaleAndCrop == this.scaleMode)
				{
					uniform = Mathf.Max(scaleX, scaleY);
				}
				scaleX = uniform;
				scaleY = uniform;

				// anchor: 0 = left/upper, 0.5 = center/middle, 1 = right/lower
				float anchorX = 0;
				float anchorY = 0;
				if(TextAnchor.UpperCenter == this.anchor || TextAnchor.MiddleCenter == this.anchor || TextAnchor.LowerCenter == this.anchor)
				{
					anchorX = 0.5f;
				}
				else if(TextAnchor.UpperRight == this.anchor || TextAnchor.MiddleRight == this.anchor || TextAnchor.LowerRight == this.anchor)
				{
					anchorX = 1;
				}
				if(TextAnchor.MiddleLeft == this.anchor || TextAnchor.MiddleCenter == this.anchor || TextAnchor.MiddleRight == this.anchor)
				{
					anchorY = 0.5f;
				}
				else if(TextAnchor.LowerLeft == this.anchor || TextAnchor.LowerCenter == this.anchor || TextAnchor.LowerRight == this.anchor)
				{
					anchorY = 1;
				}
				offset.x += (areaWidth - design.x * uniform) * anchorX;
				offset.y += (areaHeight - design.y * uniform) * anchorY;
			}

			this.scale = new Vector3(scaleX, scaleY, 1);
			this.matrix = Matrix4x4.TRS(offset, Quaternion.identity, this.scale);
			this.revertMatrix = this.matrix.inverse;
		}
	}
}
