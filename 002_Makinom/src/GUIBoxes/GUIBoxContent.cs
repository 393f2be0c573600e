/*
 * Base of what a GUI box shows (dialogues, choices, value inputs, HUDs). The box calls Init to lay
 * the content out when NewContent is set, Tick every frame, ShowBefore/ShowWindow/ShowAfter to
 * draw it (legacy GUI; ShowWindow inside the box's window group) and CreateNewUI to build its
 * objects (new UI). The control interface (IChoice) is ticked through IsInterfaceTick and told
 * about focus, clicks outside the box and closing.
 */
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	public abstract class GUIBoxContent
	{
		/// <summary>
		/// The box showing this content.
		/// </summary>
		public GUIBox box;

		/// <summary>
		/// The content has to be laid out (again) by Init.
		/// </summary>
		public bool NewContent = true;

		/// <summary>
		/// The content's area within the box's window.
		/// </summary>
		public Rect contentBounds;

		/// <summary>
		/// The scrolled area (when the box's height adjustment is Scroll) and its position.
		/// </summary>
		public Rect scrollRect;

		public Vector2 scroll = Vector2.zero;

		protected IChoice controlInterface;

		protected int selection = 0;

		/// <summary>
		/// New UI: the object holding the content's objects.
		/// </summary>
		protected GameObject contentPanel;

		public GUIBoxContent()
		{
		}

		public IChoice ControlInterface
		{
			get { return this.controlInterface; }
			set { this.controlInterface = value; }
		}

		/// <summary>
		/// The selected choice (or input).
		/// </summary>
		public virtual int Selection
		{
			get { return this.selection; }
			set { this.selection = value; }
		}

		public virtual bool IsTooltip
		{
			get { return false; }
		}

		/*
		============================================================================
		Box calls
		============================================================================
		*/
		/// <summary>
		/// Lays out the content for the box.
		/// </summary>
		public virtual void Init(GUIBox box)
		{
			this.box = box;
			this.NewContent = false;
		}

		public virtual void Tick()
		{
			this.IsInterfaceTick();
		}

		/// <summary>
		/// Ticks the control interface in the box's current state (focused, unfocused or not
		/// controlable); true means the interface handled the input.
		/// </summary>
		public bool IsInterfaceTick()
		{
			if(this.controlInterface != null && this.box != null)
			{
				if(!this.box.controlable)
				{
					return this.controlInterface.NotControlableTick(this.box);
				}
				else if(this.box.Focused)
				{
					return this.controlInterface.Tick(this.box);
				}
				else
				{
					return this.controlInterface.UnfocusedTick(this.box);
				}
			}
			return false;
		}

		/// <summary>
		/// Drops laid-out objects (the box closed or is reset).
		/// </summary>
		public virtual void Clear()
		{
			this.contentPanel = null;
			this.NewContent = true;
		}

		/// <summary>
		/// The box has been closed.
		/// </summary>
		public virtual void Closed()
		{
			if(this.controlInterface != null)
			{
				this.controlInterface.Closed(this.box);
			}
		}

		public virtual void FocusGained()
		{
			if(this.controlInterface != null)
			{
				this.controlInterface.FocusGained(this.box);
			}
		}

		public virtual void FocusLost()
		{
			if(this.controlInterface != null)
			{
				this.controlInterface.FocusLost(this.box);
			}
		}

		/*
		============================================================================
		Legacy GUI
		============================================================================
		*/
		public virtual void ShowBefore()
		{
		}

		public virtual void ShowWindow()
		{
		}

		public virtual void ShowAfter()
		{
		}

		/// <summary>
		/// Places the content vertically in the free space (negative: no room) by the box's text
		/// format.
		/// </summary>
		public virtual void AdjustVerticalContentPosition(float space)
		{
			if(space > 0 && this.box != null)
			{
				this.contentBounds.y += GUIHelper.GetAlignment(space, this.box.Settings.textFormat.vAlignment);
			}
		}

		/*
		============================================================================
		Clicks and positions (GUI layer coordinates)
		============================================================================
		*/
		public virtual bool InBox(Vector2 position)
		{
			return this.box != null && this.box.windowRect.Contains(position);
		}

		public virtual bool InContentBounds(Vector2 position)
		{
			if(this.box != null)
			{
				Rect r = this.contentBounds;
				r.x += this.box.windowRect.x;
				r.y += this.box.windowRect.y;
				return r.Contains(position);
			}
			return false;
		}

		/// <summary>
		/// Turns a GUI layer position into a position within the (scrolled) content.
		/// </summary>
		public void GetInBoxPosition(ref Vector2 position)
		{
			if(this.box != null)
			{
				position.x -= this.box.windowRect.x + this.contentBounds.x;
				position.y -= this.box.windowRect.y + this.contentBounds.y;
				if(BoxHeightAdjustment.Scroll == this.box.Settings.heightAdjustment)
				{
					position += this.scroll;
				}
			}
		}

		/// <summary>
		/// A click (released) in the box: focuses it and tells if the box takes the click.
		/// </summary>
		public virtual bool CheckClick(Vector2 position, float releasedAfter, ref bool clickConsumed, ref bool toForeground)
		{
			if(this.box != null && !this.box.hidden && this.InBox(position))
			{
				if(this.box.controlable && this.box.focusable && !this.box.Focused)
				{
					Maki.GUI.Focus = this.box;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A click outside the box.
		/// </summary>
		public virtual void OutOfBoxClick(Vector2 position)
		{
			if(this.controlInterface != null)
			{
				this.controlInterface.OutOfBoxClick(this.box);
			}
		}

		/// <summary>
		/// A click (pressed) in the unfocused box focuses it; the click isn't used otherwise.
		/// </summary>
		public virtual void CheckUnfocusedClick()
		{
			if(this.box != null && this.box.controlable && this.box.focusable && !this.box.Focused)
			{
				Maki.GUI.Focus = this.box;
				if(this.box.Focused)
				{
					this.box.UnfocusedClick = true;
				}
			}
		}

		/// <summary>
		/// A press within the top padding of a draggable box starts dragging it.
		/// </summary>
		public virtual bool CheckDragWindow(Vector2 position)
		{
			if(this.box != null && this.box.Settings.dragWindow)
			{
				Rect r = this.box.windowRect;
				r.height = this.box.boxPadding.y;
				return r.Contains(position);
			}
			return false;
		}

		/// <summary>
		/// Selects what the cursor is over; true if the content had something there.
		/// </summary>
		public virtual bool MouseOverSelection(Vector2 position)
		{
			return false;
		}

		/// <summary>
		/// The tooltip of what's at the position, or null.
		/// </summary>
		public virtual IContentSimple GetTooltip(Vector2 position)
		{
			return null;
		}

		/*
		============================================================================
		New UI
		============================================================================
		*/
		/// <summary>
		/// Builds the content's objects (new UI).
		/// </summary>
		public virtual void CreateNewUI()
		{
		}

		/// <summary>
		/// The content panel within the box's object, made on first use and placed at the
		/// content bounds.
		/// </summary>
		public GameObject UpdatePanel()
		{
			if(this.box == null || this.box.gameObject == null)
			{
				return null;
			}
			if(this.contentPanel == null)
			{
				this.contentPanel = UIHelper.CreateContentPanel("Content", null, this.contentBounds, this.box.gameObject);
			}
			else
			{
				RectTransform rect = this.contentPanel.GetComponent<RectTransform>();
				if(rect != null)
				{
					UIHelper.UpdateBounds(rect, this.contentBounds);
				}
			}
			return this.contentPanel;
		}
	}
}
