/*
 * A dialogue in a GUI box: a message text, a title in the name box, an optional speaker portrait,
 * optional header texts and a list of choices, plus the box's Ok/Cancel buttons as the control
 * interface asks for them. Choices are selected with the vertical key or the mouse, accepted by
 * click or the accept key (the interface gets ChoiceSelected), and the cancel key or button
 * calls Canceled. Without a control interface, accepting or canceling just closes the box.
 */
using System.Collections.Generic;
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Holds one dialogue's raw text, title, portrait, header and choices. Init lays them out only
	/// while NewContent is set, Tick refreshes the text and reads the keys, ShowWindow draws for
	/// the legacy GUI and CreateNewUI builds the new UI objects. Subclasses change the selectable
	/// entries through SelectionCount, CalculateEntries and CreateEntryObjects.
	/// </summary>
	public class DialogueContent : GUIBoxContent
	{
		/// <summary>
		/// The raw text with its text codes; it is never null, since the constructor and Update
		/// turn null into an empty string.
		/// </summary>
		protected string text = "";

		protected string name = "";

		/// <summary>
		/// May be null or empty; HasChoices checks both before any loop over it.
		/// </summary>
		protected ChoiceContent[] choices;

		protected Portrait portrait;

		/// <summary>
		/// Null unless SetPortraitPosition was called; when set, it wins over the portrait's and
		/// the box's position.
		/// </summary>
		protected PortraitPosition portraitPosition;

		/// <summary>
		/// Null means no header; it is laid out between the text and the choices.
		/// </summary>
		protected HeaderContent header;

		// laid out
		protected MultiContent textLabel;

		/// <summary>
		/// Null when the name is empty or the box settings hide the name box.
		/// </summary>
		protected MultiContent nameLabel;

		/// <summary>
		/// Both buttons are null unless the control interface asks for them (see CreateButtons).
		/// </summary>
		protected ChoiceContent okButton;

		protected ChoiceContent cancelButton;

		/// <summary>
		/// The running y position during layout; afterwards it is the full height of text, header
		/// and entries, without padding.
		/// </summary>
		protected float contentHeight = 0;

		// the text with its text codes replaced when it was laid out
		protected string shownText = "";

		// auto update of the text
		protected float updateInterval = -1;

		/// <summary>
		/// Counts down from updateInterval; a text check is made when it reaches zero.
		/// </summary>
		protected float updateTimeout = 0;

		// vertical key, to change the selection once per press
		protected bool axisDown = false;

		/// <summary>
		/// A plain text dialogue with no choices, no control interface, no portrait and selection
		/// 0.
		/// </summary>
		public DialogueContent(string text, string name) : this(text, name, null, null, null, 0)
		{
		}

		public DialogueContent(string text, string name, ChoiceContent[] choices, IChoice controlInterface, Portrait portrait) :
			this(text, name, choices, controlInterface, portrait, 0)
		{
		}

		public DialogueContent(string text, string name, ChoiceContent[] choices, IChoice controlInterface, Portrait portrait, int selection)
		{
			this.text = text != null ? text : "";
			this.name = name != null ? name : "";
			this.choices = choices;
			this.controlInterface = controlInterface;
			this.portrait = portrait;
			// With notify false, the constructor plays no cursor sound and doesn't call the
			// interface; with no choices the selection becomes 0.
			this.SetSelection(selection, false);
		}

		/// <summary>
		/// Replaces text, title, choices and portrait; the box lays them out on its next tick.
		/// </summary>
		public virtual void Update(string text, string name, ChoiceContent[] choices, Portrait portrait, int selection, bool keepScroll)
		{
			this.text = text != null ? text : "";
			this.name = name != null ? name : "";
			this.choices = choices;
			this.portrait = portrait;
			this.SetSelection(selection, false);
			// The scroll position is kept only when asked, so a new text normally starts at the
			// top.
			if(!keepScroll)
			{
				this.scroll = Vector2.zero;
			}
			// The box's next Tick sees this flag and calls Init, which lays the new content out.
			this.NewContent = true;
		}

		public HeaderContent Header
		{
			get { return this.header; }
			set
			{
				this.header = value;
				// Setting the header, even to null, forces a new layout.
				this.NewContent = true;
			}
		}

		/// <summary>
		/// Uses this portrait position instead of the portrait's and the box's.
		/// </summary>
		public void SetPortraitPosition(PortraitPosition position)
		{
			this.portraitPosition = position;
			this.NewContent = true;
		}

		/// <summary>
		/// Checks the text for changes (text codes) every interval seconds.
		/// </summary>
		public void SetUpdateInterval(float interval)
		{
			// An interval of zero or less turns the check off, because Tick only counts down while
			// updateInterval is above 0. The timeout starts at the full interval, so the first
			// check comes after one interval.
			this.updateInterval = interval;
			this.updateTimeout = interval;
		}

		public string Text
		{
			// This is the text as last laid out, with its codes replaced; it stays empty until the
			// first layout.
			get { return this.shownText; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public ChoiceContent[] Choices
		{
			get { return this.choices; }
		}

		public bool HasChoices
		{
			get { return this.choices != null && this.choices.Length > 0; }
		}

		public override int Selection
		{
			get { return this.selection; }
			// Setting the selection from outside plays the cursor sound and tells the interface,
			// unlike the constructor and Update.
			set { this.SetSelection(value, true); }
		}

		/// <summary>
		/// Clamps the index to the entries. With 3 entries, 5 becomes 2 and -1 becomes 0; with
		/// none, any index becomes 0. The sound and SelectionChanged run only when the index really
		/// changes, notify is set and a box is attached.
		/// </summary>
		protected void SetSelection(int index, bool notify)
		{
			int count = this.SelectionCount;
			if(count > 0)
			{
				if(index < 0)
				{
					index = 0;
				}
				else if(index >= count)
				{
					index = count - 1;
				}
			}
			else
			{
				index = 0;
			}
			if(this.selection != index)
			{
				this.selection = index;
				if(notify && this.box != null)
				{
					if(this.box.Audio != null)
					{
						this.box.Audio.PlayCursorMove();
					}
					if(this.controlInterface != null)
					{
						this.controlInterface.SelectionChanged(index, this.box);
					}
				}
			}
		}

		/// <summary>
		/// The number of selectable entries (choices).
		/// </summary>
		protected virtual int SelectionCount
		{
			// Virtual, so contents with other entries can change what is counted, clamped and
			// wrapped.
			get { return this.choices != null ? this.choices.Length : 0; }
		}

		protected PortraitPosition UsedPortraitPosition
		{
			get
			{
				// The order is the explicit position first, then the portrait's own position (when
				// it has one), then the box settings. The last fallback needs the box, so this is
				// only used after Init.
				if(this.portraitPosition != null)
				{
					return this.portraitPosition;
				}
				else if(this.portrait != null && this.portrait.ownPosition && this.portrait.position != null)
				{
					return this.portrait.position;
				}
				return this.box.Settings.PortraitPosition;
			}
		}

		/*
		============================================================================
		Layout
		============================================================================
		*/
		public override void Init(GUIBox box)
		{
			// The box is stored on every call, but the layout runs only when NewContent is set.
			// The flag is cleared first, and the UI objects are pooled before CalculateContent
			// rebuilds them through ContentUpdated.
			this.box = box;
			if(this.NewContent)
			{
				this.NewContent = false;
				if(this.box.uiComponent != null)
				{
					this.box.uiComponent.ToPoolRecalculate();
				}
				this.CalculateContent();
			}
		}

		/// <summary>
		/// Lays out name, text, header and the content's entries, sizes the box and places the
		/// Ok/Cancel buttons.
		/// </summary>
		protected virtual void CalculateContent()
		{
			GUIBoxSetting settings = this.box.Settings;
			this.box.boxPadding = settings.boxPadding;
			// The usable width inside the left (x) and right (z) padding: a box 300 wide with
			// padding 10 and 10 leaves 280.
			float width = this.box.bounds.width - (this.box.boxPadding.x + this.box.boxPadding.z);

			// portrait within the box takes the left side
			float portraitWidth = 0;
			Texture portraitImage = this.portrait != null ? this.portrait.Image : null;
			// A portrait placed within the box pushes the text right by the portrait's width plus
			// the text column spacing. Its width is measured against an empty rect.
			if(portraitImage != null && PortraitBoxPosition.Within == this.UsedPortraitPosition.boxPosition)
			{
				portraitWidth = this.UsedPortraitPosition.GetBounds(new Rect(0, 0, 0, 0), portraitImage).width +
					settings.textColumnSpacing;
			}

			// name box
			this.nameLabel = null;
			// Variables in the name are replaced anew on each layout. The label's width is the
			// name box's width inside its own padding.
			if(this.name != "" && settings.showNameBox)
			{
				this.nameLabel = new MultiContent(TextHelper.ReplaceSpecials(this.name, Maki.Game.Variables), null, null,
					new Rect(settings.namePadding.x, settings.namePadding.y,
						settings.nameBoxBounds.width - (settings.namePadding.x + settings.namePadding.z), 0),
					BoxHeightAdjustment.Auto, true, settings.textFormat, this.box.IconSize);
			}

			// text
			// the height limits the text only without height adjustment
			Rect textBounds = new Rect(portraitWidth, 0, width - portraitWidth,
				settings.boxBounds.height - (this.box.boxPadding.y + this.box.boxPadding.w) - this.ButtonAreaHeight);
			// Kept so Tick can find out whether the replaced text has changed since this layout.
			this.shownText = TextHelper.ReplaceSpecials(this.text, Maki.Game.Variables);
			this.contentHeight = 0;
			this.textLabel = null;
			// An empty text gives no label and leaves contentHeight at 0, so the header and the
			// choices skip their start spacing.
			if(this.shownText != "")
			{
				this.textLabel = new MultiContent(this.shownText, null, null, textBounds,
					settings.heightAdjustment, settings.oneline, settings.textFormat, this.box.IconSize,
					settings.textColumns, settings.textColumnSpacing);
				// label bounds reach from the content's origin
				this.contentHeight = this.textLabel.bounds.height;
			}

			// header texts
			if(this.header != null)
			{
				HeaderSettings headerSettings = settings.Header;
				// Spacing is added only when something lies above the header.
				if(this.contentHeight > 0)
				{
					this.contentHeight += settings.choiceStartSpacing;
				}
				this.header.IconSize = this.box.IconSize;
				// The header starts at the current content height and uses the full width, not the
				// text's narrower width beside the portrait.
				Rect headerBounds = new Rect(0, this.contentHeight, width, 0);
				this.header.InitTitle(headerBounds, headerSettings);
				this.header.InitContent(headerBounds, headerSettings);
				this.header.InitInfo(headerBounds, headerSettings);
				// the header's labels reach from the content's origin, below the header's top
				this.contentHeight = this.header.Height + headerSettings.padding.w;
			}

			// choices/inputs
			this.CalculateEntries(width);

			// box height
			if(!this.box.forceSize)
			{
				// Auto height is the content plus top and bottom padding plus the button area. For
				// example, content 120, padding 10 and 10 and buttons 30 give 170. With
				// useAutoMinHeight the box never gets smaller than the settings' height. Other
				// modes use the settings' height, and forceSize skips all of this.
				if(BoxHeightAdjustment.Auto == settings.heightAdjustment)
				{
					this.box.bounds.height = this.contentHeight + this.box.boxPadding.y + this.box.boxPadding.w + this.ButtonAreaHeight;
					if(settings.useAutoMinHeight && this.box.bounds.height < settings.boxBounds.height)
					{
						this.box.bounds.height = settings.boxBounds.height;
					}
				}
				else
				{
					this.box.bounds.height = settings.boxBounds.height;
				}
			}
			// The content area lies inside the padding and above the button area, so it depends on
			// the height set just above.
			this.contentBounds = new Rect(this.box.boxPadding.x, this.box.boxPadding.y, width,
				this.box.bounds.height - (this.box.boxPadding.y + this.box.boxPadding.w) - this.ButtonAreaHeight);
			if(BoxHeightAdjustment.Scroll == settings.heightAdjustment)
			{
				// When scrolling, the whole content height becomes the scroll view's inner area,
				// narrowed by the scroll padding for the bar. Other modes instead pass the
				// leftover space to AdjustVerticalContentPosition.
				this.scrollRect = new Rect(0, 0, width - settings.scrollPadding, this.contentHeight);
			}
			else
			{
				this.AdjustVerticalContentPosition(this.contentBounds.height - this.contentHeight);
			}

			// The buttons are created after the box height is known; ContentUpdated comes last so
			// that it repositions the window and rebuilds the new UI from the finished layout.
			this.CreateButtons();
			this.box.ContentUpdated();
		}

		/// <summary>
		/// Lays out the choices in rows (and columns) below the text.
		/// </summary>
		protected virtual void CalculateEntries(float width)
		{
			if(this.HasChoices)
			{
				GUIBoxSetting settings = this.box.Settings;
				if(this.contentHeight > 0)
				{
					this.contentHeight += settings.choiceStartSpacing;
				}
				// A column setting of zero or less counts as one column. With width 280, 2 columns
				// and spacing 20, each column is (280 - 20) / 2 = 130 wide.
				int columns = settings.choiceColumns > 0 ? settings.choiceColumns : 1;
				float columnWidth = (width - (columns - 1) * settings.choiceColumnSpacing) / columns;
				float rowHeight = 0;
				for(int i = 0; i < this.choices.Length; i++)
				{
					int column = i % columns;
					// A new row starts when the column index wraps back to 0. The tallest choice
					// of the previous row plus the choice spacing is then added, so with 2 columns
					// this happens at choices 2, 4 and so on.
					if(column == 0 && i > 0)
					{
						this.contentHeight += rowHeight + settings.choiceSpacing;
						rowHeight = 0;
					}
					ChoiceContent choice = this.choices[i];
					// A choice's own icon size is kept; only choices without one get the box's.
					if(choice.IconSize == null)
					{
						choice.IconSize = this.box.IconSize;
					}
					// The x position is column × (column width + spacing): with the numbers above,
					// column 1 starts at 150.
					choice.InitContent(new Rect(column * (columnWidth + settings.choiceColumnSpacing), this.contentHeight,
						columnWidth, settings.choiceHeight), settings.buttonSettings, true, settings.textFormat);
					choice.AdjustVerticalContentPosition(settings.buttonSettings);
					if(rowHeight < choice.FullHeight)
					{
						rowHeight = choice.FullHeight;
					}
				}
				// The last row's height is added after the loop, because in the loop a row's
				// height is only added when the next row starts.
				this.contentHeight += rowHeight;
			}
		}

		/// <summary>
		/// The Ok/Cancel buttons the control interface wants (none without an interface).
		/// </summary>
		protected virtual void CreateButtons()
		{
			// Cleared on each layout, so buttons the interface no longer wants disappear.
			this.okButton = null;
			this.cancelButton = null;
			GUIBoxButtons buttons = this.box.OkCancel;
			if(this.controlInterface != null && buttons != null)
			{
				if(buttons.useOk && this.controlInterface.ShowOKButton(this.box))
				{
					this.okButton = buttons.ok.GetButton(this.box);
					this.okButton.Active = this.controlInterface.IsOKButtonActive(this.box);
				}
				if(buttons.useCancel && this.controlInterface.ShowCancelButton(this.box))
				{
					this.cancelButton = buttons.cancel.GetButton(this.box);
					this.cancelButton.Active = this.controlInterface.IsCancelButtonActive(this.box);
				}
			}
		}

		/// <summary>
		/// The room kept below the content for the Ok/Cancel buttons.
		/// </summary>
		protected float ButtonAreaHeight
		{
			get
			{
				// The taller of the Ok and Cancel buttons that will be shown, checked with the
				// same conditions as CreateButtons. For example, Ok 30 and Cancel 40 keep 40; with
				// no interface it is 0.
				float height = 0;
				GUIBoxButtons buttons = this.box.OkCancel;
				if(this.controlInterface != null && buttons != null)
				{
					if(buttons.useOk && this.controlInterface.ShowOKButton(this.box) && height < buttons.ok.bounds.height)
					{
						height = buttons.ok.bounds.height;
					}
					if(buttons.useCancel && this.controlInterface.ShowCancelButton(this.box) && height < buttons.cancel.bounds.height)
					{
						height = buttons.cancel.bounds.height;
					}
				}
				return height;
			}
		}

		/*
		============================================================================
		Tick and input
		============================================================================
		*/
		public override void Tick()
		{
			if(this.updateInterval > 0)
			{
				this.updateTimeout -= Maki.Core.GUIDeltaTime;
				if(this.updateTimeout <= 0)
				{
					this.updateTimeout = this.updateInterval;
					// Only a changed result marks new content, so an unchanged text is not laid
					// out again each interval. The layout itself happens in the box's next Tick.
					if(TextHelper.ReplaceSpecials(this.text, Maki.Game.Variables) != this.shownText)
					{
						this.NewContent = true;
					}
				}
			}

			// Keys are read only when IsInterfaceTick is false and the box is controlable, focused
			// and ready for input.
			if(!this.IsInterfaceTick() &&
				this.box.controlable && this.box.Focused && this.box.InputReady)
			{
				this.InputTick();
			}
		}

		/// <summary>
		/// The box's input keys: vertical changes the selection, accept and cancel.
		/// </summary>
		protected virtual void InputTick()
		{
			int inputID = this.box.InputID;
			InputKey vertical = this.box.Controls.VerticalKey;
			if(vertical != null)
			{
				float axis = vertical.GetAxis(inputID);
				// The axis must pass 0.5 either way, and axisDown allows only one step until it
				// returns to rest. A positive axis moves the selection up (−1) and a negative one
				// moves it down (+1).
				if(axis > 0.5f || axis < -0.5f)
				{
					if(!this.axisDown)
					{
						this.axisDown = true;
						this.ChangeSelection(axis > 0 ? -1 : 1);
					}
				}
				else
				{
					this.axisDown = false;
				}
			}

			InputKey accept = this.box.Controls.AcceptKey;
			InputKey cancel = this.box.Controls.CancelKey;
			// Accept is checked before Cancel, so only one of them is handled in a tick.
			if(accept != null && accept.GetButton(inputID))
			{
				this.AcceptPressed();
			}
			else if(cancel != null && cancel.GetButton(inputID))
			{
				this.Cancel();
			}
		}

		/// <summary>
		/// Moves the selection, wrapping around at the ends.
		/// </summary>
		protected virtual void ChangeSelection(int change)
		{
			int count = this.SelectionCount;
			if(count > 0)
			{
				// Wraps around: from 0 with −1 and 4 entries, −1 % 4 is −1, which becomes 3; from
				// 3 with +1 it is 4 % 4 = 0. The Selection setter plays the sound and notifies.
				int index = (this.selection + change) % count;
				if(index < 0)
				{
					index += count;
				}
				this.Selection = index;
			}
		}

		/// <summary>
		/// The accept key: accepts the selected choice, or Ok without choices.
		/// </summary>
		protected virtual void AcceptPressed()
		{
			if(this.HasChoices)
			{
				this.Accept(this.selection);
			}
			else
			{
				this.Ok();
			}
		}

		/// <summary>
		/// Accepts a choice, if it's active.
		/// </summary>
		public virtual void Accept(int index)
		{
			// Out of range or inactive choices are ignored. A clicked choice becomes the selection
			// (with notify) before the accept sound and ChoiceSelected, or before closing when
			// there is no interface.
			if(this.choices != null && index >= 0 && index < this.choices.Length &&
				this.choices[index].Active)
			{
				this.SetSelection(index, true);
				if(this.box.Audio != null)
				{
					this.box.Audio.PlayAccept();
				}
				if(this.controlInterface != null)
				{
					this.controlInterface.ChoiceSelected(index, this.box);
				}
				else
				{
					this.box.InitOut();
				}
			}
		}

		/// <summary>
		/// The Ok button (or accept without choices).
		/// </summary>
		public virtual void Ok()
		{
			// Needs the box's AcceptClose (see GUIBox.CloseAfter) and an active Ok button. Without
			// choices, index 0 is reported to the interface.
			if(this.box.AcceptClose &&
				(this.controlInterface == null || this.controlInterface.IsOKButtonActive(this.box)))
			{
				if(this.box.Audio != null)
				{
					this.box.Audio.PlayAccept();
				}
				if(this.controlInterface != null)
				{
					this.controlInterface.ChoiceSelected(this.HasChoices ? this.selection : 0, this.box);
				}
				else
				{
					this.box.InitOut();
				}
			}
		}

		/// <summary>
		/// The Cancel button or key.
		/// </summary>
		public virtual void Cancel()
		{
			if(this.controlInterface != null)
			{
				// With an interface no cancel sound is played here, and nothing happens while its
				// cancel button is inactive.
				if(this.controlInterface.IsCancelButtonActive(this.box))
				{
					this.controlInterface.Canceled(this.box);
				}
			}
			else
			{
				if(this.box.Audio != null)
				{
					this.box.Audio.PlayCancel();
				}
				this.box.InitOut();
			}
		}

		/// <summary>
		/// Clicks are used when the box isn't fading, paused or only focused by this click.
		/// </summary>
		protected bool ClickUsable
		{
			get
			{
				// Blocks clicks while the box is fading or paused, when the click only focused the
				// box, or when a controlable, focusable box has no focus.
				return !this.box.disableChoice && !this.box.UnfocusedClick &&
					(!this.box.controlable || this.box.Focused || !this.box.focusable);
			}
		}

		/*
		============================================================================
		Mouse
		============================================================================
		*/
		public override bool MouseOverSelection(Vector2 position)
		{
			if(this.HasChoices && this.InContentBounds(position))
			{
				// Choices are tested in box coordinates; the first choice under the pointer is
				// selected, and false means none was hit.
				this.GetInBoxPosition(ref position);
				for(int i = 0; i < this.choices.Length; i++)
				{
					if(this.choices[i].Contains(position))
					{
						this.Selection = i;
						return true;
					}
				}
			}
			return false;
		}

		/*
		============================================================================
		Legacy GUI
		============================================================================
		*/
		public override void ShowBefore()
		{
			// Called before the box's window is drawn, so Behind portraits and the name box sit
			// under it; ShowAfter draws InFront portraits over it.
			this.ShowPortrait(PortraitBoxPosition.Behind);
			this.ShowNameBox();
		}

		public override void ShowAfter()
		{
			this.ShowPortrait(PortraitBoxPosition.InFront);
		}

		protected void ShowPortrait(PortraitBoxPosition position)
		{
			if(this.portrait != null)
			{
				Texture image = this.portrait.Image;
				PortraitPosition portraitPosition = this.UsedPortraitPosition;
				// Only the portrait whose box position matches the requested layer is drawn,
				// placed relative to the box's window.
				if(image != null && position == portraitPosition.boxPosition)
				{
					GUI.DrawTexture(portraitPosition.GetBounds(this.box.windowRect, image), image, portraitPosition.scaleMode);
				}
			}
		}

		protected void ShowNameBox()
		{
			if(this.nameLabel != null)
			{
				// The name box bounds are relative to the window and are moved to screen position
				// here, because this runs outside the window's group.
				Rect r = this.box.Settings.nameBoxBounds;
				r.x += this.box.windowRect.x;
				r.y += this.box.windowRect.y;
				if(this.box.Settings.showBox)
				{
					GUI.Box(r, GUIContent.none);
				}
				GUI.BeginGroup(r);
				MultiContent.Show(this.nameLabel);
				GUI.EndGroup();
			}
		}

		/// <summary>
		/// Runs inside GUIBox's group for the window, so everything here uses window coordinates; a
		/// Within portrait is placed in the content bounds.
		/// </summary>
		public override void ShowWindow()
		{
			// portrait within the box, left of the text
			if(this.portrait != null && this.portrait.Image != null &&
				PortraitBoxPosition.Within == this.UsedPortraitPosition.boxPosition)
			{
				PortraitPosition portraitPosition = this.UsedPortraitPosition;
				GUI.DrawTexture(portraitPosition.GetBounds(this.contentBounds, this.portrait.Image),
					this.portrait.Image, portraitPosition.scaleMode);
			}

			bool isScroll = BoxHeightAdjustment.Scroll == this.box.Settings.heightAdjustment;
			if(isScroll)
			{
				// The scroll view or group must be closed by the matching call below.
				this.scroll = GUI.BeginScrollView(this.contentBounds, this.scroll, this.scrollRect);
			}
			else
			{
				GUI.BeginGroup(this.contentBounds);
			}

			MultiContent.Show(this.textLabel);
			if(this.header != null)
			{
				MultiContent.Show(this.header.titleLabel);
				MultiContent.Show(this.header.contentLabel);
				MultiContent.Show(this.header.infoLabel);
			}
			this.ShowEntries();

			if(isScroll)
			{
				GUI.EndScrollView();
			}
			else
			{
				GUI.EndGroup();
			}

			// Ok/Cancel in the window
			if(this.okButton != null && this.okButton.Show(this.box, false) && this.ClickUsable)
			{
				// Show's result is used as the click. ClickUsable is checked after it, so the
				// button is still drawn, and Ok wins over Cancel in the same frame.
				this.Ok();
			}
			else if(this.cancelButton != null && this.cancelButton.Show(this.box, false) && this.ClickUsable)
			{
				this.Cancel();
			}
		}

		/// <summary>
		/// Draws the choices with the selected one marked; a clicked choice is accepted.
		/// </summary>
		protected virtual void ShowEntries()
		{
			if(this.HasChoices)
			{
				// Only the first clicked choice counts. Choices are marked as selected, and get
				// the choice icon, only while the box is controlable and focused.
				int clicked = -1;
				bool selectable = this.box.controlable && this.box.Focused;
				ChoiceIconSettings choiceIcon = this.box.Settings.ChoiceIcon;
				for(int i = 0; i < this.choices.Length; i++)
				{
					if(this.choices[i].Show(this.box, selectable && i == this.selection) && clicked < 0)
					{
						clicked = i;
					}
					if(selectable && i == this.selection && choiceIcon != null)
					{
						choiceIcon.Show(this.choices[i].buttonBounds);
					}
				}
				// Accepted after the loop, so all choices are drawn before the selection changes.
				if(clicked >= 0 && this.ClickUsable)
				{
					this.Accept(clicked);
				}
			}
		}

		/*
		============================================================================
		New UI
		============================================================================
		*/
		public override void CreateNewUI()
		{
			// Only with the new UI and an existing box object. The name object hangs under the
			// box's object, not the content panel, so it keeps the name box bounds.
			if(Maki.GUI.IsNewUI && this.box.gameObject != null)
			{
				GameObject panel = this.UpdatePanel();
				MultiContent.CreateObject(this.textLabel, this.box, panel, false, false);
				if(this.header != null)
				{
					MultiContent.CreateObject(this.header.titleLabel, this.box, panel, false, false);
					MultiContent.CreateObject(this.header.contentLabel, this.box, panel, false, false);
					MultiContent.CreateObject(this.header.infoLabel, this.box, panel, false, false);
				}
				if(this.nameLabel != null)
				{
					GameObject nameObject = UIHelper.CreateBaseObject("Name", this.box.Settings.nameBoxBounds, this.box.gameObject);
					this.box.uiComponent.AddObject(nameObject);
					MultiContent.CreateObject(this.nameLabel, this.box, nameObject, false, false);
				}
				this.CreateEntryObjects(panel);

				// Without showButton no prefab is passed for the buttons.
				GameObject buttonPrefab = this.box.Settings.buttonSettings.showButton ? (GameObject)this.box.Skins.button.prefab : null;
				if(this.okButton != null)
				{
					this.okButton.CreateObject("Ok", this.box, 0, false, buttonPrefab, this.box.Skins.button,
						this.box.gameObject, this.OkClicked);
				}
				if(this.cancelButton != null)
				{
					this.cancelButton.CreateObject("Cancel", this.box, 0, false, buttonPrefab, this.box.Skins.button,
						this.box.gameObject, this.CancelClicked);
				}
			}
		}

		protected virtual void CreateEntryObjects(GameObject panel)
		{
			if(this.HasChoices)
			{
				GameObject buttonPrefab = this.box.Settings.buttonSettings.showButton ? (GameObject)this.box.Skins.button.prefab : null;
				for(int i = 0; i < this.choices.Length; i++)
				{
					// The index i goes with each object so that ChoiceClicked receives the
					// choice's index.
					this.choices[i].CreateObject("Choice " + i, this.box, i, false, buttonPrefab, this.box.Skins.button,
						panel, this.ChoiceClicked);
				}
			}
		}

		protected void ChoiceClicked(int index)
		{
			// New UI clicks don't pass through ClickUsable, so fading or pause is checked here as
			// well.
			if(!this.box.disableChoice)
			{
				this.Accept(index);
			}
		}

		protected void OkClicked(int index)
		{
			if(!this.box.disableChoice)
			{
				this.Ok();
			}
		}

		protected void CancelClicked(int index)
		{
			if(!this.box.disableChoice)
			{
				this.Cancel();
			}
		}

		public override void Clear()
		{
			base.Clear();
			// The choices' new UI objects are cleared too, as the same choices may be laid out
			// again.
			if(this.choices != null)
			{
				for(int i = 0; i < this.choices.Length; i++)
				{
					this.choices[i].ClearObject();
				}
			}
		}
	}
}
