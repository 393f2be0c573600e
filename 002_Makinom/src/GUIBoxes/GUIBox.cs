/*
 * A displayed GUI box: made from a GUIBoxSetting, it shows a content (dialogue, choices, value
 * inputs, HUD) on its GUI layer. InitIn adds it to the GUI handler (which focuses controlable
 * boxes) and fades it in; InitOut fades it out, removes it and tells the content (and through it
 * the control interface) that it closed. Its window follows the settings' bounds and anchor, an
 * object in the scene, another box or a layout, plus an offset and dragging.
 * The legacy GUI draws it in ShowGUI (called by the GUI handler in OnGUI); with the new UI the GUI
 * handler creates its objects (uiComponent) and the box keeps them placed and faded.
 */
using Makinom.Behaviours;
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	public class GUIBox : IGUILayoutContent
	{
		private enum BoxState
		{
			None,
			FadingIn,
			Opened,
			FadingOut,
			Closed
		}

		private GUIBoxSetting settings;

		private GUIBoxContent content;

		private BoxState state = BoxState.None;

		// 0-1, fading in/out
		private float alpha = 1;

		// auto close
		private float closeAfter = -1;

		private bool acceptClose = true;

		// position
		private Vector2 baseOffset = Vector2.zero;

		private Vector2 moveOffset = Vector2.zero;

		private GameObject atObject;

		private GUIBox relativeBox;

		private TextAnchor relativeAnchor = TextAnchor.UpperLeft;

		private GUIBaseLayout layout;

		private bool useLayoutPosition = false;

		private Vector2 layoutPosition = Vector2.zero;

		private Rect window;

		private NotificationHandler notificationHandler;

		private bool unfocusedClick = false;

		// the frame of the focusing click; the flag is dropped in a later frame
		private int unfocusedClickFrame = -1;

		// input is only read from the second tick on, so the key that opened the box doesn't use it
		private bool inputReady = false;

		/// <summary>
		/// The box's size; x/y are the position before anchor, offsets and followed objects.
		/// </summary>
		public Rect bounds;

		/// <summary>
		/// The padding in use (set by the content from the settings).
		/// </summary>
		public Vector4 boxPadding;

		public bool controlable = true;

		public bool focusable = true;

		public bool hidden = false;

		/// <summary>
		/// The box keeps working while the game is paused.
		/// </summary>
		public bool inPause = false;

		/// <summary>
		/// The content doesn't change the box's height.
		/// </summary>
		public bool forceSize = false;

		public bool doFlash = false;

		public Color flashColor = Color.white;

		/// <summary>
		/// The color the box is drawn with (inactive tint and fading alpha included).
		/// </summary>
		public Color color = Color.white;

		/// <summary>
		/// The GUI skin used when the box was last drawn (legacy GUI).
		/// </summary>
		public GUISkin lastSkin;

		/// <summary>
		/// New UI: the content box object and the component holding the box's objects.
		/// </summary>
		public GameObject gameObject;

		public GUIBoxComponent uiComponent;

		public GUIBox(GUIBoxSetting settings)
		{
			this.settings = settings;
			this.bounds = settings.boxBounds;
			this.boxPadding = settings.boxPadding;
			this.UpdateWindowRect();
		}

		/// <summary>
		/// A box that has been opened and isn't closing or closed.
		/// </summary>
		public static bool IsActive(GUIBox box)
		{
			return box != null &&
				(BoxState.FadingIn == box.state || BoxState.Opened == box.state);
		}

		/*
		============================================================================
		Settings and content
		============================================================================
		*/
		public GUIBoxSetting Settings
		{
			get { return this.settings; }
		}

		public GUIBoxSkins Skins
		{
			get { return this.settings.Skins; }
		}

		public MenuAudioClips Audio
		{
			get { return this.settings.Audio; }
		}

		/// <summary>
		/// The box's input keys (AcceptKey, CancelKey, VerticalKey, HorizontalKey).
		/// </summary>
		public GUIBoxSetting Controls
		{
			get { return this.settings; }
		}

		public GUIBoxButtons OkCancel
		{
			get { return this.settings.OkCancel; }
		}

		public IconSizeSetting IconSize
		{
			get { return this.settings.iconSize; }
		}

		public GUILayerSetting GUILayer
		{
			get { return Maki.GUILayers.Get(this.settings.layerID); }
		}

		public GUIBoxContent Content
		{
			get { return this.content; }
			set
			{
				if(this.content != value)
				{
					if(this.content != null)
					{
						this.content.Clear();
					}
					this.content = value;
					if(this.content != null)
					{
						this.content.box = this;
						this.content.NewContent = true;
						if(BoxState.FadingIn == this.state || BoxState.Opened == this.state)
						{
							// laying it out rebuilds the new UI (ContentUpdated)
							this.content.Init(this);
						}
					}
				}
			}
		}

		public bool IsTooltip
		{
			get { return this.content != null && this.content.IsTooltip; }
		}

		public bool IsNotification
		{
			get { return this.notificationHandler != null; }
		}

		public NotificationHandler NotificationHandler
		{
			get { return this.notificationHandler; }
			set { this.notificationHandler = value; }
		}

		/// <summary>
		/// The current click only focused the box (it isn't used as a click on the content).
		/// </summary>
		public bool UnfocusedClick
		{
			get { return this.unfocusedClick; }
			set
			{
				this.unfocusedClick = value;
				this.unfocusedClickFrame = Time.frameCount;
			}
		}

		public bool Focused
		{
			get { return Maki.GUI.Focus == this; }
		}

		public void SetFocus()
		{
			if(this.controlable && this.focusable)
			{
				Maki.GUI.Focus = this;
			}
		}

		/// <summary>
		/// Choices can't be used while the box fades or the game is paused (unless inPause).
		/// </summary>
		public bool disableChoice
		{
			get
			{
				return BoxState.Opened != this.state ||
					(!this.inPause && Maki.Game.Paused);
			}
		}

		/// <summary>
		/// The box accepts input this tick (opened, visible, not paused).
		/// </summary>
		public bool InputReady
		{
			get { return this.inputReady && !this.hidden && !this.disableChoice; }
		}

		public int InputID
		{
			get
			{
				return this.content != null && this.content.ControlInterface != null ?
					this.content.ControlInterface.InputID : Maki.Control.InputID;
			}
		}

		/*
		============================================================================
		State
		============================================================================
		*/
		public bool IsOpened
		{
			get { return BoxState.Opened == this.state; }
		}

		public bool IsOpening
		{
			get { return BoxState.FadingIn == this.state; }
		}

		public bool IsClosing
		{
			get { return BoxState.FadingOut == this.state; }
		}

		public bool IsClosed
		{
			get { return BoxState.Closed == this.state; }
		}

		/// <summary>
		/// The box closes after the time (in seconds); acceptClose allows closing it earlier by
		/// accepting.
		/// </summary>
		public void CloseAfter(float time, bool acceptClose)
		{
			this.closeAfter = time > 0 ? time : -1;
			this.acceptClose = acceptClose;
		}

		/// <summary>
		/// Accepting (Ok button or accept key) may close the box.
		/// </summary>
		public bool AcceptClose
		{
			get { return this.acceptClose; }
		}

		/// <summary>
		/// Puts the box back to its not yet shown state (e.g. before a HUD shows it again).
		/// </summary>
		public void Reset()
		{
			if(BoxState.FadingIn == this.state ||
				BoxState.Opened == this.state ||
				BoxState.FadingOut == this.state)
			{
				this.Remove();
			}
			this.state = BoxState.None;
			this.alpha = 1;
			this.closeAfter = -1;
			this.moveOffset = Vector2.zero;
			this.inputReady = false;
			this.bounds = this.settings.boxBounds;
			if(this.content != null)
			{
				this.content.Clear();
				this.content.NewContent = true;
			}
		}

		/// <summary>
		/// Opens the box: lays out the content, adds the box to the GUI handler (focusing it when
		/// controlable) and fades it in.
		/// </summary>
		public void InitIn()
		{
			if(BoxState.FadingIn == this.state || BoxState.Opened == this.state)
			{
				return;
			}
			else if(BoxState.FadingOut == this.state)
			{
				// reopened while closing
				this.state = this.settings.fadeIn && this.settings.fadeInTime > 0 ?
					BoxState.FadingIn : BoxState.Opened;
				if(BoxState.Opened == this.state)
				{
					this.alpha = 1;
				}
				return;
			}

			if(BoxState.Closed == this.state)
			{
				this.bounds = this.settings.boxBounds;
				this.moveOffset = Vector2.zero;
			}
			this.inputReady = false;
			if(this.lastSkin == null)
			{
				// the legacy GUI measures texts with it before the box is drawn the first time
				GUISkin skin = this.Skins.skin;
				this.lastSkin = skin != null ? skin : GUI.skin;
			}

			if(this.settings.fadeIn && this.settings.fadeInTime > 0)
			{
				this.state = BoxState.FadingIn;
				this.alpha = 0;
			}
			else
			{
				this.state = BoxState.Opened;
				this.alpha = 1;
			}

			if(this.content != null)
			{
				this.content.box = this;
				this.content.NewContent = true;
				this.content.Init(this);
			}
			this.UpdateWindowRect();

			if(this.layout != null)
			{
				this.layout.Add(this);
			}

			if(this.IsTooltip)
			{
				Maki.GUI.AddTooltip(this);
			}
			else
			{
				Maki.GUI.AddBox(this);
			}

			this.CreateNewUI();
			this.UpdateColor();
		}

		/// <summary>
		/// Closes the box: fades it out (if set) and then removes it.
		/// </summary>
		public void InitOut()
		{
			if(BoxState.FadingIn == this.state || BoxState.Opened == this.state)
			{
				if(this.settings.fadeOut && this.settings.fadeOutTime > 0)
				{
					this.state = BoxState.FadingOut;
				}
				else
				{
					this.Close();
				}
			}
			else if(BoxState.None == this.state)
			{
				// never shown (e.g. a queued notification)
				this.state = BoxState.Closed;
				if(this.notificationHandler != null)
				{
					this.notificationHandler.RemoveNotification(this);
				}
				if(this.content != null)
				{
					this.content.Closed();
				}
			}
		}

		private void Close()
		{
			this.Remove();
			this.state = BoxState.Closed;
			if(this.content != null)
			{
				this.content.Closed();
			}
		}

		/// <summary>
		/// Removes the box from the GUI handler, its layout and the new UI.
		/// </summary>
		private void Remove()
		{
			if(this.IsTooltip)
			{
				Maki.GUI.RemoveTooltip(this);
			}
			else
			{
				Maki.GUI.RemoveBox(this);
			}
			if(this.layout != null)
			{
				this.layout.Remove(this);
			}
			if(this.content != null)
			{
				this.content.Clear();
			}
			this.DestroyNewUI();
		}

		/*
		============================================================================
		Tick
		============================================================================
		*/
		/// <summary>
		/// Called each frame by the GUI handler: fading, auto close, position, content layout and
		/// the content's tick (input).
		/// </summary>
		public void Tick(float t)
		{
			if(BoxState.FadingIn == this.state)
			{
				this.alpha += t / this.settings.fadeInTime;
				if(this.alpha >= 1)
				{
					this.alpha = 1;
					this.state = BoxState.Opened;
				}
			}
			else if(BoxState.FadingOut == this.state)
			{
				this.alpha -= t / this.settings.fadeOutTime;
				if(this.alpha <= 0)
				{
					this.alpha = 0;
					this.Close();
					return;
				}
			}
			else if(BoxState.Opened != this.state)
			{
				return;
			}

			if(this.unfocusedClick && Time.frameCount > this.unfocusedClickFrame)
			{
				this.unfocusedClick = false;
			}

			if(this.closeAfter > 0 && (this.inPause || !Maki.Game.Paused))
			{
				this.closeAfter -= t;
				if(this.closeAfter <= 0)
				{
					this.closeAfter = -1;
					this.InitOut();
					if(BoxState.Opened != this.state && BoxState.FadingIn != this.state)
					{
						return;
					}
				}
			}

			if(this.content != null)
			{
				if(this.content.NewContent)
				{
					this.content.Init(this);
				}
				this.content.Tick();
			}

			this.UpdateWindowRect();
			this.UpdateColor();
			if(this.uiComponent != null)
			{
				this.uiComponent.UpdateBox();
			}
			if(BoxState.Opened == this.state)
			{
				this.inputReady = true;
			}
		}

		/// <summary>
		/// The content was laid out anew: the window follows its size and the new UI is rebuilt.
		/// </summary>
		public void ContentUpdated()
		{
			this.UpdateWindowRect();
			if(this.layout != null)
			{
				this.layout.MarkUpdate();
			}
			if(this.uiComponent != null)
			{
				this.uiComponent.UpdateBox();
				if(this.content != null)
				{
					this.content.CreateNewUI();
				}
			}
		}

		/*
		============================================================================
		Position
		============================================================================
		*/
		public Vector2 BaseOffset
		{
			get { return this.baseOffset; }
			set
			{
				this.baseOffset = value;
				this.UpdateWindowRect();
			}
		}

		/// <summary>
		/// The box is displayed at this object's screen position (plus the base offset).
		/// </summary>
		public GameObject AtObject
		{
			get { return this.atObject; }
			set
			{
				this.atObject = value;
				this.UpdateWindowRect();
			}
		}

		/// <summary>
		/// The box is displayed at the anchor of another box's window (plus the base offset).
		/// </summary>
		public void SetRelativeTo(GUIBox box, TextAnchor anchor)
		{
			this.relativeBox = box;
			this.relativeAnchor = anchor;
			this.UpdateWindowRect();
		}

		/// <summary>
		/// Moves the box by a drag (in GUI layer coordinates).
		/// </summary>
		public void MoveBasePosition(Vector2 move)
		{
			this.moveOffset += move;
			this.UpdateWindowRect();
		}

		public GUIBaseLayout Layout
		{
			get { return this.layout; }
			set
			{
				if(this.layout != value)
				{
					if(this.layout != null)
					{
						this.layout.Remove(this);
					}
					this.layout = value;
					this.useLayoutPosition = false;
					if(this.layout != null &&
						(BoxState.FadingIn == this.state || BoxState.Opened == this.state))
					{
						this.layout.Add(this);
					}
				}
			}
		}

		/// <summary>
		/// The box's window on its GUI layer (position after anchor and offsets, current size).
		/// </summary>
		public Rect windowRect
		{
			get { return this.window; }
		}

		private void UpdateWindowRect()
		{
			Rect r = new Rect(this.bounds.x, this.bounds.y, this.bounds.width, this.bounds.height);
			if(this.useLayoutPosition)
			{
				r.x = this.layoutPosition.x;
				r.y = this.layoutPosition.y;
			}
			else
			{
				if(this.atObject != null && Maki.Game.Camera != null)
				{
					Vector3 point = this.GUILayer.WorldToScreenPosition(this.atObject.transform.position);
					r.x = point.x;
					r.y = point.y;
				}
				else if(this.relativeBox != null)
				{
					Vector2 point = GUIHelper.GetRectAnchor(this.relativeBox.windowRect, this.relativeAnchor);
					r.x = point.x;
					r.y = point.y;
				}
				r.x += this.baseOffset.x + this.moveOffset.x;
				r.y += this.baseOffset.y + this.moveOffset.y;
				GUIHelper.GetRectAnchor(ref r, -r.width, -r.height, this.settings.boxAnchor);
			}
			this.window = r;
		}

		// IGUILayoutContent
		public Rect Bounds
		{
			get { return this.windowRect; }
		}

		public TextAnchor LayoutAnchor
		{
			get { return this.settings.boxAnchor; }
		}

		public void SetLayoutPosition(float x, float y)
		{
			this.useLayoutPosition = true;
			this.layoutPosition = new Vector2(x, y);
			this.UpdateWindowRect();
		}

		/*
		============================================================================
		Legacy GUI
		============================================================================
		*/
		private void UpdateColor()
		{
			Color c = Color.white;
			if(this.controlable && this.focusable && !this.Focused &&
				Maki.GUI.Focus != null && this.settings.Inactive.setColor)
			{
				c = this.settings.Inactive.color;
			}
			c.a *= this.alpha;
			this.color = c;
		}

		/// <summary>
		/// Sets GUI.color to the box's color, or its flash color when flashing and not excluded.
		/// </summary>
		public void SetGUIColor(bool noFlash)
		{
			if(this.doFlash && !noFlash)
			{
				Color c = this.flashColor;
				c.a *= this.color.a;
				GUI.color = c;
			}
			else
			{
				GUI.color = this.color;
			}
		}

		/// <summary>
		/// A clickable button area; showButton draws the skin's button (else it's invisible).
		/// </summary>
		public bool Button(Rect rect, bool showButton, int id)
		{
			if(showButton)
			{
				return GUI.Button(rect, GUIContent.none);
			}
			return GUI.Button(rect, GUIContent.none, GUIStyle.none);
		}

		/// <summary>
		/// Draws the box and its content (legacy GUI, called in OnGUI by the GUI handler).
		/// </summary>
		public void ShowGUI()
		{
			if(this.hidden || this.content == null ||
				(BoxState.FadingIn != this.state &&
				BoxState.Opened != this.state &&
				BoxState.FadingOut != this.state))
			{
				return;
			}

			GUISkin previousSkin = GUI.skin;
			Color previousColor = GUI.color;

			GUISkin skin = this.Skins.skin;
			if(skin != null)
			{
				GUI.skin = skin;
			}
			this.lastSkin = GUI.skin;
			this.UpdateColor();
			GUI.color = this.color;

			this.content.ShowBefore();
			if(this.settings.showBox)
			{
				GUI.Box(this.windowRect, GUIContent.none);
			}
			GUI.BeginGroup(this.windowRect);
			this.content.ShowWindow();
			GUI.EndGroup();
			GUI.color = this.color;
			this.content.ShowAfter();

			GUI.skin = previousSkin;
			GUI.color = previousColor;
		}

		/*
		============================================================================
		New UI
		============================================================================
		*/
		private void CreateNewUI()
		{
			if(this.uiComponent != null && this.content != null)
			{
				this.uiComponent.UpdateBox();
				this.content.CreateNewUI();
				this.uiComponent.gameObject.SetActive(!this.hidden);
			}
		}

		private void DestroyNewUI()
		{
			if(this.uiComponent != null)
			{
				this.uiComponent.ToPool();
				UnityWrapper.Destroy(this.uiComponent.gameObject);
				this.uiComponent = null;
			}
			this.gameObject = null;
		}
	}
}
