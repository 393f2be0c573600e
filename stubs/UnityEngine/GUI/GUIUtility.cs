// Stand-in for Unity's GUIUtility and FocusType (UnityEngine): control ids, keyboard and hot control, GUI/screen point conversion and matrix helpers.
using System;

namespace UnityEngine
{
	public enum FocusType
	{
		Native = 0,
		Keyboard = 1,
		Passive = 2
	}

	public class GUIUtility
	{
		private static int s_KeyboardControl;
		private static int s_HotControl;

		// the control with keyboard focus (0: none)
		public static int keyboardControl
		{
			get { return s_KeyboardControl; }
			set { s_KeyboardControl = value; }
		}

		// the control the mouse pressed and is dragging (0: none)
		public static int hotControl
		{
			get { return s_HotControl; }
			set { s_HotControl = value; }
		}

		internal static void ResetState()
		{
			s_KeyboardControl = 0;
			s_HotControl = 0;
		}

		// ids follow the order controls are drawn in a pass, so the same layout gives the same ids
		public static int GetControlID(FocusType focus)
		{
			return GUI.NewControlId();
		}

		public static int GetControlID(int hint, FocusType focus)
		{
			return GUI.NewControlId();
		}

		public static int GetControlID(FocusType focus, Rect position)
		{
			return GUI.NewControlId();
		}

		public static int GetControlID(int hint, FocusType focus, Rect position)
		{
			return GUI.NewControlId();
		}

		// a point of the current group's space to screen GUI space (pixels from the top left), through groups and GUI.matrix
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return GUI.LocalToScreen(guiPoint);
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return GUI.ScreenToLocal(screenPoint);
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 point = GUI.Unclip(pivotPoint);
			Matrix4x4 around = Matrix4x4.TRS(point, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one);
			GUI.matrix = around * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 point = GUI.Unclip(pivotPoint);
			Matrix4x4 around = Matrix4x4.TRS(point, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one);
			GUI.matrix = around * GUI.matrix;
		}
	}
}
