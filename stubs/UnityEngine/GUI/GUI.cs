// Stand-in for Unity's GUI (UnityEngine): immediate-mode state (color, enabled, matrix, skin, groups, focus) and the record of what each OnGUI pass draws, which the host reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		/// <summary>One control or texture drawn in an OnGUI pass, as the host reads it from GUI.Drawn.</summary>
		public sealed class DrawnItem
		{
			// Label, Box, Button, RepeatButton, Toggle, TextField, TextArea, PasswordField, HorizontalSlider, VerticalSlider,
			// HorizontalScrollbar, VerticalScrollbar, Texture, Group, ScrollView, Window
			public string Kind { get; internal set; }
			// in screen GUI space (pixels from the top left of the screen), after groups, scroll views and GUI.matrix
			public Rect Rect { get; internal set; }
			// as the caller passed it, in the space of its group
			public Rect LocalRect { get; internal set; }
			// the visible part of the screen for it (the clip of its groups and scroll views), in screen GUI space
			public Rect Clip { get; internal set; }
			public string Text { get; internal set; }
			public Texture Texture { get; internal set; }
			// texture coordinates of a texture (0, 0, 1, 1 unless given)
			public Rect TexCoords { get; internal set; }
			// GUI.color when drawn
			public Color Color { get; internal set; }
			// the style state's text color
			public Color TextColor { get; internal set; }
			public GUIStyle Style { get; internal set; }
			public int ControlId { get; internal set; }
			public string ControlName { get; internal set; }
			// toggles: the value after this pass
			public bool On { get; internal set; }
			// sliders and scrollbars: the value after this pass
			public float Value { get; internal set; }
			public bool Enabled { get; internal set; }
			// text fields: whether the field has keyboard focus
			public bool Focused { get; internal set; }
			// whether a queued click landed on the control in this pass
			public bool Clicked { get; internal set; }
			public int Depth { get; internal set; }

			public override string ToString()
			{
				return this.Kind + " " + this.Rect + (string.IsNullOrEmpty(this.Text) ? "" : " '" + this.Text + "'");
			}
		}

		public delegate void WindowFunction(int id);

		private struct ClipFrame
		{
			// where the group's (0, 0) lies, in GUI space before GUI.matrix
			public Vector2 offset;
			// visible area in GUI space before GUI.matrix
			public Rect clip;
			public bool isScrollView;
		}

		private static readonly Rect NoClip = new Rect(-1000000f, -1000000f, 2000000f, 2000000f);

		private static Color s_Color = Color.white;
		private static Color s_BackgroundColor = Color.white;
		private static Color s_ContentColor = Color.white;
		private static bool s_Enabled = true;
		private static bool s_Changed;
		private static int s_Depth;
		private static Matrix4x4 s_Matrix = Matrix4x4.identity;
		private static GUISkin s_Skin;
		private static GUISkin s_DefaultSkin;

		private static bool s_InPass;
		private static readonly List<DrawnItem> s_Drawn = new List<DrawnItem>();
		private static readonly List<ClipFrame> s_Clips = new List<ClipFrame>();
		private static int s_NextControlId;
		private static string s_NextControlName;
		private static Dictionary<string, int> s_Names = new Dictionary<string, int>();
		private static Dictionary<string, int> s_PreviousNames = new Dictionary<string, int>();
		private static string s_PendingFocus;
		private static string s_QueuedText;


		/*
		============================================================================
		Host
		============================================================================
		*/
		/// <summary>What the current (or, between passes, the last) OnGUI pass drew, in drawing order.</summary>
		public static IReadOnlyList<DrawnItem> Drawn
		{
			get { return s_Drawn; }
		}

		/// <summary>
		/// Queues a left click at a point in screen GUI space (pixels from the top left, the space of
		/// DrawnItem.Rect): a later OnGUI pass gets it as a MouseDown Event.current, and the first
		/// enabled control drawn there answers it (a button returns true, a toggle flips, a text field
		/// takes focus, a slider takes the value at the point). One queued event is taken per pass.
		/// </summary>
		public static void QueueClick(Vector2 screenPosition)
		{
			QueueClick(screenPosition, 0);
		}

		public static void QueueClick(Vector2 screenPosition, int button)
		{
			Event evt = new Event();
			evt.type = EventType.MouseDown;
			evt.button = button;
			evt.clickCount = 1;
			evt.screenMousePosition = screenPosition;
			Event.Queue(evt);
		}

		/// <summary>
		/// Queues text for a text field: the first TextField, TextArea or PasswordField that has
		/// keyboard focus or is clicked in a pass takes it as its whole value.
		/// </summary>
		public static void QueueText(string text)
		{
			s_QueuedText = text ?? "";
		}

		/// <summary>
		/// Starts an OnGUI pass (EngineHost.Step does it before the OnGUI messages; a host that calls
		/// an OnGUI method itself can wrap it in BeginPass and EndPass): clears the record, takes the
		/// next queued event as Event.current (a Repaint event when none is queued) and resets the GUI state.
		/// </summary>
		public static void BeginPass()
		{
			if(s_InPass)
			{
				EndPass();
			}
			s_InPass = true;
			s_Drawn.Clear();
			Dictionary<string, int> names = s_PreviousNames;
			s_PreviousNames = s_Names;
			s_Names = names;
			s_Names.Clear();
			s_NextControlId = 0;
			s_NextControlName = null;
			s_Clips.Clear();
			s_Matrix = Matrix4x4.identity;
			s_Color = Color.white;
			s_BackgroundColor = Color.white;
			s_ContentColor = Color.white;
			s_Enabled = true;
			s_Changed = false;
			s_Depth = 0;
			s_Skin = null;
			Event.current = Event.Dequeue() ?? Event.Idle();
			GUILayout.ResetLayout();
		}

		/// <summary>Ends the OnGUI pass: open groups are closed, and Event.current becomes a Repaint event.</summary>
		public static void EndPass()
		{
			if(s_Clips.Count > 0)
			{
				Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
				s_Clips.Clear();
			}
			GUILayout.ResetLayout();
			s_InPass = false;
			Event.current = Event.Idle();
		}

		internal static void ResetAll()
		{
			s_InPass = false;
			s_Drawn.Clear();
			s_Clips.Clear();
			s_Names.Clear();
			s_PreviousNames.Clear();
			s_NextControlId = 0;
			s_NextControlName = null;
			s_PendingFocus = null;
			s_QueuedText = null;
			s_Matrix = Matrix4x4.identity;
			s_Color = Color.white;
			s_BackgroundColor = Color.white;
			s_ContentColor = Color.white;
			s_Enabled = true;
			s_Changed = false;
			s_Depth = 0;
			s_Skin = null;
			s_DefaultSkin = null;
			GUIUtility.ResetState();
			GUILayout.ResetAll();
			Event.ClearAll();
		}


		/*
		============================================================================
		State
		============================================================================
		*/
		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static Color backgroundColor
		{
			get { return s_BackgroundColor; }
			set { s_BackgroundColor = value; }
		}

		public static Color contentColor
		{
			get { return s_ContentColor; }
			set { s_ContentColor = value; }
		}

		public static bool enabled
		{
			get { return s_Enabled; }
			set { s_Enabled = value; }
		}

		public static bool changed
		{
			get { return s_Changed; }
			set { s_Changed = value; }
		}

		public static int depth
		{
			get { return s_Depth; }
			set { s_Depth = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return s_Matrix; }
			set { s_Matrix = value; }
		}

		// the skin set for this pass, or the built-in one
		public static GUISkin skin
		{
			get
			{
				if(s_Skin != null)
				{
					return s_Skin;
				}
				if(s_DefaultSkin == null)
				{
					s_DefaultSkin = ScriptableObject.CreateInstance<GUISkin>();
					s_DefaultSkin.name = "GameSkin";
				}
				return s_DefaultSkin;
			}
			set { s_Skin = value; }
		}


		/*
		============================================================================
		Spaces and clipping
		============================================================================
		*/
		private static ClipFrame TopClip
		{
			get
			{
				if(s_Clips.Count > 0)
				{
					return s_Clips[s_Clips.Count - 1];
				}
				ClipFrame root = new ClipFrame();
				root.offset = Vector2.zero;
				root.clip = NoClip;
				return root;
			}
		}

		// a point of the current group's space in screen GUI space
		internal static Vector2 LocalToScreen(Vector2 local)
		{
			return s_Matrix.MultiplyPoint3x4(local + TopClip.offset);
		}

		// a point of screen GUI space in the current group's space
		internal static Vector2 ScreenToLocal(Vector2 screen)
		{
			Vector2 unclipped = s_Matrix.inverse.MultiplyPoint3x4(screen);
			return unclipped - TopClip.offset;
		}

		// the point of the current group's space in GUI space before GUI.matrix
		internal static Vector2 Unclip(Vector2 local)
		{
			return local + TopClip.offset;
		}

		private static Rect ToScreen(Rect preMatrix)
		{
			Vector2 a = s_Matrix.MultiplyPoint3x4(new Vector2(preMatrix.xMin, preMatrix.yMin));
			Vector2 b = s_Matrix.MultiplyPoint3x4(new Vector2(preMatrix.xMax, preMatrix.yMin));
			Vector2 c = s_Matrix.MultiplyPoint3x4(new Vector2(preMatrix.xMin, preMatrix.yMax));
			Vector2 d = s_Matrix.MultiplyPoint3x4(new Vector2(preMatrix.xMax, preMatrix.yMax));
			float xMin = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x));
			float xMax = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float yMin = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
			float yMax = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}

		private static Rect Intersect(Rect a, Rect b)
		{
			float xMin = Math.Max(a.xMin, b.xMin);
			float yMin = Math.Max(a.yMin, b.yMin);
			float xMax = Math.Max(xMin, Math.Min(a.xMax, b.xMax));
			float yMax = Math.Max(yMin, Math.Min(a.yMax, b.yMax));
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}

		private static void PushClip(Rect localArea, Vector2 contentOrigin, bool isScrollView)
		{
			ClipFrame top = TopClip;
			ClipFrame frame = new ClipFrame();
			Rect area = new Rect(localArea.x + top.offset.x, localArea.y + top.offset.y, localArea.width, localArea.height);
			frame.clip = Intersect(top.clip, area);
			frame.offset = top.offset + contentOrigin;
			frame.isScrollView = isScrollView;
			s_Clips.Add(frame);
		}

		private static bool PopClip(bool scrollView)
		{
			if(s_Clips.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return false;
			}
			s_Clips.RemoveAt(s_Clips.Count - 1);
			return true;
		}

		// whether the event's point lies on the local rect and inside the visible area
		private static bool EventHits(Event evt, Rect local)
		{
			Vector2 unclipped = s_Matrix.inverse.MultiplyPoint3x4(evt.screenMousePosition);
			ClipFrame top = TopClip;
			return top.clip.Contains(unclipped) && local.Contains(unclipped - top.offset);
		}

		// a left mouse down on the rect, not used yet, with the GUI enabled
		private static bool MouseDownOn(Rect local)
		{
			Event evt = Event.current;
			return s_Enabled && evt.type == EventType.MouseDown && evt.button == 0 && EventHits(evt, local);
		}


		/*
		============================================================================
		Controls and focus
		============================================================================
		*/
		internal static int NewControlId()
		{
			int id = ++s_NextControlId;
			if(s_NextControlName != null)
			{
				s_Names[s_NextControlName] = id;
				if(s_PendingFocus == s_NextControlName)
				{
					GUIUtility.keyboardControl = id;
					s_PendingFocus = null;
				}
				s_NextControlName = null;
			}
			return id;
		}

		private static string NameOf(int id)
		{
			foreach(KeyValuePair<string, int> pair in s_Names)
			{
				if(pair.Value == id)
				{
					return pair.Key;
				}
			}
			return null;
		}

		public static void SetNextControlName(string name)
		{
			s_NextControlName = name;
		}

		// focuses the control of that name (drawn in this or the last pass; otherwise when it is next drawn)
		public static void FocusControl(string name)
		{
			int id;
			if(name != null && (s_Names.TryGetValue(name, out id) || s_PreviousNames.TryGetValue(name, out id)))
			{
				GUIUtility.keyboardControl = id;
				s_PendingFocus = null;
			}
			else
			{
				GUIUtility.keyboardControl = 0;
				s_PendingFocus = string.IsNullOrEmpty(name) ? null : name;
			}
		}

		public static string GetNameOfFocusedControl()
		{
			int id = GUIUtility.keyboardControl;
			if(id == 0)
			{
				return "";
			}
			foreach(KeyValuePair<string, int> pair in s_Names)
			{
				if(pair.Value == id)
				{
					return pair.Key;
				}
			}
			// not reached yet in this pass: the name it had in the last pass
			if(s_NextControlId < id)
			{
				foreach(KeyValuePair<string, int> pair in s_PreviousNames)
				{
					if(pair.Value == id)
					{
						return pair.Key;
					}
				}
			}
			return "";
		}

		// a layout group's background gets its size when the group ends
		internal static void SetRecordedRect(DrawnItem item, Rect local)
		{
			ClipFrame top = TopClip;
			item.LocalRect = local;
			item.Rect = ToScreen(new Rect(local.x + top.offset.x, local.y + top.offset.y, local.width, local.height));
		}

		internal static DrawnItem RecordGroup(Rect local, GUIContent content, GUIStyle style)
		{
			return Record("Group", local, content, style, 0);
		}

		private static DrawnItem Record(string kind, Rect local, GUIContent content, GUIStyle style, int id)
		{
			ClipFrame top = TopClip;
			Rect preMatrix = new Rect(local.x + top.offset.x, local.y + top.offset.y, local.width, local.height);
			DrawnItem item = new DrawnItem();
			item.Kind = kind;
			item.LocalRect = local;
			item.Rect = ToScreen(preMatrix);
			item.Clip = top.clip == NoClip ? NoClip : ToScreen(top.clip);
			item.Text = content != null ? content.text : "";
			item.Texture = content != null ? content.image : null;
			item.TexCoords = new Rect(0f, 0f, 1f, 1f);
			item.Color = s_Color;
			item.TextColor = style != null ? style.normal.textColor : Color.black;
			item.Style = style;
			item.ControlId = id;
			item.ControlName = id != 0 ? NameOf(id) : null;
			item.Enabled = s_Enabled;
			item.Depth = s_Depth;
			s_Drawn.Add(item);
			return item;
		}
	}
}
