// Stand-in for Unity's GUILayout (UnityEngine): automatic layout in one pass; controls flow down a vertical group or across a horizontal one, sized by their style's plain metrics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayout
	{
		private enum GroupKind
		{
			Plain,
			Area,
			ScrollView
		}

		private sealed class Group
		{
			public Rect area;
			public bool horizontal;
			public float cursor;
			public float extent;
			public GroupKind kind;
			public RectOffset padding = new RectOffset();
			public RectOffset margin = new RectOffset();
			public GUI.DrawnItem background;
			public Rect outer;
			public float fixedWidth = -1f;
			public float fixedHeight = -1f;
			public int scrollIndex = -1;
		}

		private static readonly List<Group> s_Groups = new List<Group>();
		private static int s_ScrollIndex;
		private static readonly Dictionary<int, Vector2> s_ScrollContent = new Dictionary<int, Vector2>();

		internal static void ResetLayout()
		{
			s_Groups.Clear();
			s_ScrollIndex = 0;
		}

		internal static void ResetAll()
		{
			ResetLayout();
			s_ScrollContent.Clear();
		}

		private static Group Current
		{
			get
			{
				if(s_Groups.Count == 0)
				{
					Group root = new Group();
					root.area = new Rect(0f, 0f, Screen.width, Screen.height);
					s_Groups.Add(root);
				}
				return s_Groups[s_Groups.Count - 1];
			}
		}

		// a vertical layout area in the current group's space (GUI.Window uses it for its function)
		internal static void PushArea(Rect area)
		{
			Group group = new Group();
			group.area = area;
			group.kind = GroupKind.Area;
			s_Groups.Add(group);
		}

		internal static void PopArea()
		{
			if(s_Groups.Count > 0)
			{
				s_Groups.RemoveAt(s_Groups.Count - 1);
			}
		}


		/*
		============================================================================
		Options
		============================================================================
		*/
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Type.fixedWidth, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Type.fixedHeight, height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Type.minWidth, minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Type.maxWidth, maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Type.minHeight, minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(GUILayoutOption.Type.maxHeight, maxHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Type.stretchWidth, expand ? 1f : 0f); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Type.stretchHeight, expand ? 1f : 0f); }


		/*
		============================================================================
		Placing
		============================================================================
		*/
		// the next rect of the current group for content in a style
		private static Rect NextRect(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			if(style == null)
			{
				style = GUIStyle.none;
			}
			Vector2 size = style.CalcSize(content);
			bool expandWidth = style.stretchWidth && style.fixedWidth == 0f;
			bool expandHeight = style.stretchHeight && style.fixedHeight == 0f;
			float fixedWidth = -1f, fixedHeight = -1f;
			float minWidth = 0f, maxWidth = float.MaxValue, minHeight = 0f, maxHeight = float.MaxValue;
			ReadOptions(options, ref expandWidth, ref expandHeight, ref fixedWidth, ref fixedHeight, ref minWidth, ref maxWidth, ref minHeight, ref maxHeight);

			Group group = Current;
			RectOffset margin = style.margin;
			if(fixedWidth >= 0f)
			{
				size.x = fixedWidth;
			}
			else if(expandWidth && !group.horizontal)
			{
				// In a horizontal group, an expanding control keeps its content width here, unlike
				// Unity, which shares the row's spare width among its expanding controls.
				size.x = Math.Max(size.x, group.area.width - margin.horizontal);
			}
			size.x = Mathf.Clamp(size.x, minWidth, Math.Max(minWidth, maxWidth));
			if(fixedHeight >= 0f)
			{
				size.y = fixedHeight;
			}
			else
			{
				if(style.isHeightDependantOnWidth && content != null && !string.IsNullOrEmpty(content.text))
				{
					size.y = style.CalcHeight(content, size.x);
				}
				// Height expands only in a horizontal group of fixed height; in a vertical group,
				// ExpandHeight is ignored here, unlike Unity, which gives expanding controls the
				// column's spare height.
				if(expandHeight && group.horizontal && group.fixedHeight >= 0f)
				{
					size.y = Math.Max(size.y, group.area.height - margin.vertical);
				}
			}
			size.y = Mathf.Clamp(size.y, minHeight, Math.Max(minHeight, maxHeight));
			return Place(group, size, margin);
		}

		private static void ReadOptions(GUILayoutOption[] options, ref bool expandWidth, ref bool expandHeight, ref float fixedWidth, ref float fixedHeight,
			ref float minWidth, ref float maxWidth, ref float minHeight, ref float maxHeight)
		{
			if(options == null)
			{
				return;
			}
			for(int i = 0; i < options.Length; i++)
			{
				GUILayoutOption option = options[i];
				if(option == null)
				{
					continue;
				}
				switch(option.type)
				{
					case GUILayoutOption.Type.fixedWidth: fixedWidth = option.value; expandWidth = false; break;
					case GUILayoutOption.Type.fixedHeight: fixedHeight = option.value; expandHeight = false; break;
					case GUILayoutOption.Type.minWidth: minWidth = option.value; break;
					case GUILayoutOption.Type.maxWidth: maxWidth = option.value; break;
					case GUILayoutOption.Type.minHeight: minHeight = option.value; break;
					case GUILayoutOption.Type.maxHeight: maxHeight = option.value; break;
					case GUILayoutOption.Type.stretchWidth: expandWidth = option.value != 0f; break;
					case GUILayoutOption.Type.stretchHeight: expandHeight = option.value != 0f; break;
				}
			}
		}

		private static Rect Place(Group group, Vector2 size, RectOffset margin)
		{
			Rect rect;
			if(group.horizontal)
			{
				rect = new Rect(group.area.x + group.cursor + margin.left, group.area.y + margin.top, size.x, size.y);
				group.cursor += margin.left + size.x + margin.right;
				group.extent = Math.Max(group.extent, margin.top + size.y + margin.bottom);
			}
			else
			{
				rect = new Rect(group.area.x + margin.left, group.area.y + group.cursor + margin.top, size.x, size.y);
				group.cursor += margin.top + size.y + margin.bottom;
				group.extent = Math.Max(group.extent, margin.left + size.x + margin.right);
			}
			return rect;
		}

		public static void Space(float pixels)
		{
			Current.cursor += pixels;
		}

		// takes no room: layouts are computed in one pass, so there is no spare room to hand out
		public static void FlexibleSpace()
		{
		}


		/*
		============================================================================
		Groups
		============================================================================
		*/
		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(true, GUIContent.none, GUIStyle.none, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, GUIContent.none, style, options); }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, GUIContent.Temp(text), style, options); }
		public static void BeginHorizontal(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, GUIContent.Temp(image), style, options); }
		public static void BeginHorizontal(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, content, style, options); }

		public static void EndHorizontal()
		{
			EndGroup(true);
		}

		public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(false, GUIContent.none, GUIStyle.none, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(false, GUIContent.none, style, options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(false, GUIContent.Temp(text), style, options); }
		public static void BeginVertical(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(false, GUIContent.Temp(image), style, options); }
		public static void BeginVertical(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(false, content, style, options); }

		public static void EndVertical()
		{
			EndGroup(false);
		}

		private static void BeginGroup(bool horizontal, GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			Group parent = Current;
			if(style == null)
			{
				style = GUIStyle.none;
			}
			bool expandWidth = true, expandHeight = false;
			float fixedWidth = -1f, fixedHeight = -1f;
			float minWidth = 0f, maxWidth = float.MaxValue, minHeight = 0f, maxHeight = float.MaxValue;
			ReadOptions(options, ref expandWidth, ref expandHeight, ref fixedWidth, ref fixedHeight, ref minWidth, ref maxWidth, ref minHeight, ref maxHeight);
			RectOffset margin = style.margin;

			Rect outer;
			if(parent.horizontal)
			{
				outer = new Rect(parent.area.x + parent.cursor + margin.left, parent.area.y + margin.top,
					fixedWidth >= 0f ? fixedWidth : Math.Max(0f, parent.area.width - parent.cursor - margin.horizontal),
					fixedHeight >= 0f ? fixedHeight : Math.Max(0f, parent.area.height - margin.vertical));
			}
			else
			{
				outer = new Rect(parent.area.x + margin.left, parent.area.y + parent.cursor + margin.top,
					fixedWidth >= 0f ? fixedWidth : Math.Max(0f, parent.area.width - margin.horizontal),
					fixedHeight >= 0f ? fixedHeight : Math.Max(0f, parent.area.height - parent.cursor - margin.vertical));
			}

			Group group = new Group();
			group.horizontal = horizontal;
			group.padding = style.padding;
			group.margin = margin;
			group.outer = outer;
			group.fixedWidth = fixedWidth;
			group.fixedHeight = fixedHeight;
			group.area = new Rect(outer.x + style.padding.left, outer.y + style.padding.top,
				Math.Max(0f, outer.width - style.padding.horizontal), Math.Max(0f, outer.height - style.padding.vertical));
			bool shows = !object.ReferenceEquals(style, GUIStyle.none) || (content != null && (!string.IsNullOrEmpty(content.text) || content.image != null));
			if(shows)
			{
				group.background = GUI.RecordGroup(outer, content, style);
			}
			s_Groups.Add(group);
		}

		private static void EndGroup(bool horizontal)
		{
			if(s_Groups.Count < 2 || s_Groups[s_Groups.Count - 1].kind != GroupKind.Plain || s_Groups[s_Groups.Count - 1].horizontal != horizontal)
			{
				Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
				return;
			}
			Group group = s_Groups[s_Groups.Count - 1];
			s_Groups.RemoveAt(s_Groups.Count - 1);
			Group parent = Current;

			float width = group.horizontal ? group.cursor : group.extent;
			float height = group.horizontal ? group.extent : group.cursor;
			width += group.padding.horizontal;
			height += group.padding.vertical;
			if(group.fixedWidth >= 0f)
			{
				width = group.fixedWidth;
			}
			else if(!parent.horizontal)
			{
				// A group in a horizontal parent ends at its content width even when it expands,
				// unlike Unity, which hands it a share of the row's spare width.
				width = Math.Max(width, group.outer.width);
			}
			if(group.fixedHeight >= 0f)
			{
				height = group.fixedHeight;
			}
			Rect used = new Rect(group.outer.x, group.outer.y, width, height);
			if(group.background != null)
			{
				GUI.SetRecordedRect(group.background, used);
			}
			RectOffset margin = group.margin;
			if(parent.horizontal)
			{
				parent.cursor += margin.left + width + margin.right;
				parent.extent = Math.Max(parent.extent, margin.top + height + margin.bottom);
			}
			else
			{
				parent.cursor += margin.top + height + margin.bottom;
				parent.extent = Math.Max(parent.extent, margin.left + width + margin.right);
			}
		}

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIContent.none, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect, GUIContent.Temp(text), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, Texture image) { BeginArea(screenRect, GUIContent.Temp(image), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIContent content) { BeginArea(screenRect, content, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none, style); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, GUIContent.Temp(text), style); }
		public static void BeginArea(Rect screenRect, Texture image, GUIStyle style) { BeginArea(screenRect, GUIContent.Temp(image), style); }

		// a fixed area (a GUI group) with its own vertical layout
		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
		{
			if(style == null)
			{
				style = GUIStyle.none;
			}
			GUI.BeginGroup(screenRect, content, style);
			Group group = new Group();
			group.kind = GroupKind.Area;
			group.area = new Rect(style.padding.left, style.padding.top,
				Math.Max(0f, screenRect.width - style.padding.horizontal), Math.Max(0f, screenRect.height - style.padding.vertical));
			s_Groups.Add(group);
		}

		public static void EndArea()
		{
			if(s_Groups.Count == 0 || s_Groups[s_Groups.Count - 1].kind != GroupKind.Area)
			{
				Debug.LogError("You are calling EndArea without a matching BeginArea.");
				return;
			}
			s_Groups.RemoveAt(s_Groups.Count - 1);
			GUI.EndGroup();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return BeginScrollView(scrollPosition, false, false, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, GUI.skin.scrollView, options);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, GUI.skin.scrollView, options);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
		{
			return BeginScrollView(scrollPosition, false, false, horizontalScrollbar, verticalScrollbar, GUI.skin.scrollView, options);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
		{
			return BeginScrollView(scrollPosition, false, false, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, style, options);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
		{
			return BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, GUI.skin.scrollView, options);
		}

		// takes the rest of the current group (or the sizes of the options); the content's size is the one of the last pass
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
		{
			Group parent = Current;
			bool expandWidth = true, expandHeight = true;
			float fixedWidth = -1f, fixedHeight = -1f;
			float minWidth = 0f, maxWidth = float.MaxValue, minHeight = 0f, maxHeight = float.MaxValue;
			ReadOptions(options, ref expandWidth, ref expandHeight, ref fixedWidth, ref fixedHeight, ref minWidth, ref maxWidth, ref minHeight, ref maxHeight);
			Vector2 size = new Vector2(
				fixedWidth >= 0f ? fixedWidth : Math.Max(0f, parent.horizontal ? parent.area.width - parent.cursor : parent.area.width),
				fixedHeight >= 0f ? fixedHeight : Math.Max(0f, parent.horizontal ? parent.area.height : parent.area.height - parent.cursor));
			size.x = Mathf.Clamp(size.x, minWidth, Math.Max(minWidth, maxWidth));
			size.y = Mathf.Clamp(size.y, minHeight, Math.Max(minHeight, maxHeight));
			Rect position = Place(parent, size, new RectOffset());

			int index = s_ScrollIndex++;
			Vector2 content;
			if(!s_ScrollContent.TryGetValue(index, out content))
			{
				content = Vector2.zero;
			}
			Rect viewRect = new Rect(0f, 0f, content.x, content.y);
			scrollPosition = GUI.BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar);

			float barWidth = verticalScrollbar != null && verticalScrollbar.fixedWidth > 0f ? verticalScrollbar.fixedWidth : 15f;
			Group group = new Group();
			group.kind = GroupKind.ScrollView;
			group.scrollIndex = index;
			group.area = new Rect(0f, 0f, content.y > position.height || alwaysShowVertical ? Math.Max(0f, position.width - barWidth) : position.width, float.MaxValue / 4f);
			s_Groups.Add(group);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if(s_Groups.Count == 0 || s_Groups[s_Groups.Count - 1].kind != GroupKind.ScrollView)
			{
				Debug.LogError("You are calling EndScrollView without a matching BeginScrollView.");
				return;
			}
			Group group = s_Groups[s_Groups.Count - 1];
			s_Groups.RemoveAt(s_Groups.Count - 1);
			s_ScrollContent[group.scrollIndex] = new Vector2(group.extent, group.cursor);
			GUI.EndScrollView();
		}


		/*
		============================================================================
		Controls
		============================================================================
		*/
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(GUIContent.Temp(image), GUI.skin.label, options); }
		public static void Label(string text, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Temp(image), style, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), style, options); }

		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(NextRect(content, style, options), content, style);
		}

		public static void Box(Texture image, params GUILayoutOption[] options) { Box(GUIContent.Temp(image), GUI.skin.box, options); }
		public static void Box(string text, params GUILayoutOption[] options) { Box(GUIContent.Temp(text), GUI.skin.box, options); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(GUIContent.Temp(image), style, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(GUIContent.Temp(text), style, options); }

		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Box(NextRect(content, style, options), content, style);
		}

		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(GUIContent.Temp(image), GUI.skin.button, options); }
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(GUIContent.Temp(image), style, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), style, options); }

		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(NextRect(content, style, options), content, style);
		}

		public static bool RepeatButton(Texture image, params GUILayoutOption[] options) { return RepeatButton(GUIContent.Temp(image), GUI.skin.button, options); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return RepeatButton(GUIContent.Temp(text), GUI.skin.button, options); }
		public static bool RepeatButton(GUIContent content, params GUILayoutOption[] options) { return RepeatButton(content, GUI.skin.button, options); }
		public static bool RepeatButton(Texture image, GUIStyle style, params GUILayoutOption[] options) { return RepeatButton(GUIContent.Temp(image), style, options); }
		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return RepeatButton(GUIContent.Temp(text), style, options); }

		public static bool RepeatButton(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.RepeatButton(NextRect(content, style, options), content, style);
		}

		public static bool Toggle(bool value, Texture image, params GUILayoutOption[] options) { return Toggle(value, GUIContent.Temp(image), GUI.skin.toggle, options); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, GUIContent.Temp(text), GUI.skin.toggle, options); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content, GUI.skin.toggle, options); }
		public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, GUIContent.Temp(image), style, options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, GUIContent.Temp(text), style, options); }

		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Toggle(NextRect(content, style, options), value, content, style);
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, GUI.skin.textField, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return TextField(text, maxLength, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return TextField(text, -1, style, options); }

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.TextField(NextRect(GUIContent.Temp(text ?? ""), style, options), text, maxLength, style);
		}

		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return PasswordField(password, maskChar, -1, GUI.skin.textField, options); }
		public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) { return PasswordField(password, maskChar, maxLength, GUI.skin.textField, options); }
		public static string PasswordField(string password, char maskChar, GUIStyle style, params GUILayoutOption[] options) { return PasswordField(password, maskChar, -1, style, options); }

		public static string PasswordField(string password, char maskChar, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			string shown = new string(maskChar, (password ?? "").Length);
			return GUI.PasswordField(NextRect(GUIContent.Temp(shown), style, options), password, maskChar, maxLength, style);
		}

		public static string TextArea(string text, params GUILayoutOption[] options) { return TextArea(text, -1, GUI.skin.textArea, options); }
		public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) { return TextArea(text, maxLength, GUI.skin.textArea, options); }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return TextArea(text, -1, style, options); }

		public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.TextArea(NextRect(GUIContent.Temp(text ?? ""), style, options), text, maxLength, style);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return HorizontalSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider, GUI.skin.horizontalSliderThumb, options);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			return GUI.HorizontalSlider(NextRect(GUIContent.none, slider, options), value, leftValue, rightValue, slider, thumb);
		}

		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options)
		{
			return VerticalSlider(value, topValue, bottomValue, GUI.skin.verticalSlider, GUI.skin.verticalSliderThumb, options);
		}

		public static float VerticalSlider(float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			return GUI.VerticalSlider(NextRect(GUIContent.none, slider, options), value, topValue, bottomValue, slider, thumb);
		}
	}
}
