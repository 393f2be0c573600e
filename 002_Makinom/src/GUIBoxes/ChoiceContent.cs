/*
 * One choice (button) of a GUI box: its content (text/icon, info, description, title), whether it
 * is active, and its laid-out button bounds with the content labels inside. The legacy GUI draws
 * it with Show/ShowContent inside the box's group; the new UI builds a button object for it
 * (CreateObject) whose clicks call back with the choice's index.
 */
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Makinom
{
	public class ChoiceContent
	{
		private GUIContent content;

		private Texture contentIcon;

		private string info = "";

		/// <summary>
		/// A title displayed above the button (optional).
		/// </summary>
		private GUIContent title;

		private bool active = true;

		private IconSizeSetting iconSize;

		public string description = "";

		/// <summary>
		/// Drawn as button (clickable) or only as content.
		/// </summary>
		public bool isButton = true;

		/// <summary>
		/// The button's bounds within the box's content (or wherever it is placed).
		/// </summary>
		public Rect buttonBounds;

		/// <summary>
		/// The bounds of the title above the button, if any.
		/// </summary>
		public Rect titleBounds;

		/// <summary>
		/// Own skins of the choice (legacy GUI), set by a CustomChoiceSkin.
		/// </summary>
		public GUISkin customSkin;

		public GUISkin customSelectSkin;

		// laid out content
		private MultiContent contentLabel;

		private MultiContent infoLabel;

		private MultiContent titleLabel;

		private float verticalOffset = 0;

		// the content's area within the button (labels are laid out from its position)
		private Rect textBounds;

		private ButtonSettings buttonSettings;

		private TextFormat textFormat = TextFormatSettings.Default;

		// new UI
		private GameObject buttonObject;

		public ChoiceContent(GUIContent content) : this(content, true)
		{
		}

		public ChoiceContent(GUIContent content, bool active)
		{
			this.content = content != null ? content : new GUIContent("");
			this.active = active;
		}

		/*
		============================================================================
		Content
		============================================================================
		*/
		public GUIContent Content
		{
			get { return this.content; }
			set { this.content = value != null ? value : new GUIContent(""); }
		}

		/// <summary>
		/// An icon used by the content's icon text code (not the content's own image).
		/// </summary>
		public Texture ContentIcon
		{
			get { return this.contentIcon; }
			set { this.contentIcon = value; }
		}

		/// <summary>
		/// An info text displayed at the right side of the button (e.g. a quantity).
		/// </summary>
		public string Info
		{
			get { return this.info; }
			set { this.info = value != null ? value : ""; }
		}

		public GUIContent Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		/// <summary>
		/// Inactive choices are displayed (faded) but can't be accepted.
		/// </summary>
		public bool Active
		{
			get { return this.active; }
			set
			{
				this.active = value;
				if(this.buttonObject != null)
				{
					Button button = this.buttonObject.GetComponent<Button>();
					if(button != null)
					{
						button.interactable = value;
					}
				}
			}
		}

		public IconSizeSetting IconSize
		{
			get { return this.iconSize; }
			set { this.iconSize = value; }
		}

		public GameObject ButtonObject
		{
			get { return this.buttonObject; }
		}

		/*
		============================================================================
		Layout
		============================================================================
		*/
		/// <summary>
		/// Lays out the content inside the bounds with the default text format.
		/// </summary>
		public void InitContent(Rect bounds, ButtonSettings settings, bool isButton)
		{
			this.InitContent(bounds, settings, isButton, TextFormatSettings.Default);
		}

		/// <summary>
		/// Lays out the content (and info, title) inside the bounds minus the button padding. The
		/// button grows in height when its content needs more room.
		/// </summary>
		public void InitContent(Rect bounds, ButtonSettings settings, bool isButton, TextFormat textFormat)
		{
			this.isButton = isButton;
			this.buttonSettings = settings;
			this.textFormat = textFormat;
			this.textFormat.alignment = settings.alignment;
			this.verticalOffset = 0;

			float titleHeight = 0;
			this.titleLabel = null;
			if(this.title != null && (this.title.text != "" || this.title.image != null))
			{
				TextFormat titleFormat = textFormat;
				this.titleLabel = new MultiContent(this.title.text, this.GetIcon(this.title.image), null,
					new Rect(0, 0, bounds.width, 0), BoxHeightAdjustment.Auto, false, titleFormat, this.iconSize);
				titleHeight = this.titleLabel.bounds.height + textFormat.lineSpacing;
				this.titleBounds = new Rect(bounds.x, bounds.y, bounds.width, this.titleLabel.bounds.height);
			}

			this.buttonBounds = new Rect(bounds.x, bounds.y + titleHeight, bounds.width, bounds.height);
			Rect textBounds = this.textBounds = new Rect(settings.padding.x, settings.padding.y,
				bounds.width - (settings.padding.x + settings.padding.z),
				bounds.height - (settings.padding.y + settings.padding.w));

			this.contentLabel = new MultiContent(this.content.text, this.GetIcon(this.content.image), this.contentIcon,
				textBounds, BoxHeightAdjustment.Auto, settings.oneline, this.textFormat, this.iconSize);

			this.infoLabel = null;
			if(this.info != "")
			{
				// right aligned in the text bounds
				TextFormat infoFormat = this.textFormat;
				infoFormat.alignment = TextAlignment.Right;
				this.infoLabel = new MultiContent(this.info, null, null,
					textBounds, BoxHeightAdjustment.Auto, true, infoFormat, this.iconSize);
			}

			float needed = this.ContentHeight + settings.padding.y + settings.padding.w;
			if(this.buttonBounds.height < needed)
			{
				this.buttonBounds.height = needed;
			}
		}

		private MultiContentIcon GetIcon(Texture image)
		{
			if(image == null)
			{
				return null;
			}
			else if(this.iconSize != null)
			{
				return this.iconSize.GetIcon(image);
			}
			return new MultiContentIcon(image);
		}

		/// <summary>
		/// The height of the laid-out content (the higher of content and info).
		/// </summary>
		public float ContentHeight
		{
			get
			{
				// label bounds reach from the button's origin, the padding is taken out
				float height = this.contentLabel != null ? this.contentLabel.bounds.height : 0;
				if(this.infoLabel != null && this.infoLabel.bounds.height > height)
				{
					height = this.infoLabel.bounds.height;
				}
				height -= this.textBounds.y;
				return height > 0 ? height : 0;
			}
		}

		/// <summary>
		/// The full height of the choice, including the title above the button.
		/// </summary>
		public float FullHeight
		{
			get { return this.buttonBounds.y + this.buttonBounds.height - this.Top; }
		}

		private float Top
		{
			get { return this.titleLabel != null ? this.titleBounds.y : this.buttonBounds.y; }
		}

		/// <summary>
		/// Sizes the button to its content plus the padding.
		/// </summary>
		public void SetToContentSize(Vector4 padding)
		{
			float contentWidth = LabelWidth(this.contentLabel);
			float width = contentWidth + LabelWidth(this.infoLabel);
			// the labels move to the left padding, the info right after the content
			if(this.contentLabel != null && this.contentLabel.label != null && this.contentLabel.label.Count > 0)
			{
				this.contentLabel.ChangePosition(padding.x - LabelLeft(this.contentLabel), 0);
			}
			if(this.infoLabel != null && this.infoLabel.label != null && this.infoLabel.label.Count > 0)
			{
				this.infoLabel.ChangePosition(padding.x + contentWidth - LabelLeft(this.infoLabel), 0);
			}
			this.buttonBounds.width = width + padding.x + padding.z;
			this.buttonBounds.height = this.ContentHeight + padding.y + padding.w;
		}

		private static float LabelLeft(MultiContent content)
		{
			float left = Mathf.Infinity;
			for(int i = 0; i < content.label.Count; i++)
			{
				if(content.label[i].bounds.x < left)
				{
					left = content.label[i].bounds.x;
				}
			}
			return left;
		}

		/// <summary>
		/// The width the labels take, from the leftmost to the rightmost (alignment left out).
		/// </summary>
		private static float LabelWidth(MultiContent content)
		{
			if(content == null || content.label == null || content.label.Count == 0)
			{
				return 0;
			}
			float left = Mathf.Infinity;
			float right = Mathf.NegativeInfinity;
			for(int i = 0; i < content.label.Count; i++)
			{
				Rect r = content.label[i].bounds;
				if(r.x < left)
				{
					left = r.x;
				}
				if(r.x + r.width > right)
				{
					right = r.x + r.width;
				}
			}
			return right - left;
		}

		/// <summary>
		/// Raises the size to this button's size if it's bigger.
		/// </summary>
		public void CheckBiggestContent(ref Vector2 size)
		{
			if(size.x < this.buttonBounds.width)
			{
				size.x = this.buttonBounds.width;
			}
			if(size.y < this.buttonBounds.height)
			{
				size.y = this.buttonBounds.height;
			}
		}

		/// <summary>
		/// Moves the choice (title and button) so that its top left is at the position.
		/// </summary>
		public void SetPosition(Vector2 position)
		{
			float x = position.x - this.buttonBounds.x;
			float y = position.y - this.Top;
			this.buttonBounds.x += x;
			this.buttonBounds.y += y;
			this.titleBounds.x += x;
			this.titleBounds.y += y;
		}

		public void SetBounds(Rect bounds)
		{
			this.buttonBounds = bounds;
		}

		public void MoveX(float x)
		{
			this.buttonBounds.x += x;
			this.titleBounds.x += x;
		}

		public void MoveY(float y)
		{
			this.buttonBounds.y += y;
			this.titleBounds.y += y;
		}

		/// <summary>
		/// Places the content vertically in the button by the settings' vertical alignment.
		/// </summary>
		public void AdjustVerticalContentPosition(ButtonSettings settings)
		{
			float space = this.buttonBounds.height - (settings.padding.y + settings.padding.w) - this.ContentHeight;
			float offset = GUIHelper.GetAlignment(space > 0 ? space : 0, settings.vAlignment);
			if(offset != this.verticalOffset)
			{
				float change = offset - this.verticalOffset;
				if(this.contentLabel != null)
				{
					this.contentLabel.ChangePosition(0, change);
				}
				if(this.infoLabel != null)
				{
					this.infoLabel.ChangePosition(0, change);
				}
				this.verticalOffset = offset;
			}
		}

		/*
		============================================================================
		Legacy GUI
		============================================================================
		*/
		/// <summary>
		/// Inactive choices are drawn with the inactive alpha of the box's buttons.
		/// </summary>
		public void SetInactiveAlpha(GUIBox box)
		{
			if(!this.active)
			{
				Color color = GUI.color;
				color.a *= box.OkCancel.inactiveAlpha;
				GUI.color = color;
			}
		}

		/// <summary>
		/// Uses the selected skin (the choice's own or the box's), if there is one.
		/// </summary>
		public void SetSelectedSkin(GUIBox box)
		{
			if(this.customSelectSkin != null)
			{
				GUI.skin = this.customSelectSkin;
			}
			else if((GUISkin)box.Skins.selectSkin != null)
			{
				GUI.skin = box.Skins.selectSkin;
			}
			else
			{
				this.SetCustomSkin();
			}
		}

		/// <summary>
		/// Uses the choice's own skin, if it has one.
		/// </summary>
		public void SetCustomSkin()
		{
			if(this.customSkin != null)
			{
				GUI.skin = this.customSkin;
			}
		}

		/// <summary>
		/// Draws the content labels; call inside a group at the button's bounds.
		/// </summary>
		public void ShowContent(GUIBox box)
		{
			MultiContent.Show(this.contentLabel);
			MultiContent.Show(this.infoLabel);
		}

		/// <summary>
		/// Draws title, button and content (legacy GUI) and tells if the button was clicked.
		/// </summary>
		public bool Show(GUIBox box, bool selected)
		{
			bool clicked = false;
			GUISkin previousSkin = GUI.skin;
			Color previousColor = GUI.color;

			if(this.titleLabel != null)
			{
				GUI.BeginGroup(this.titleBounds);
				MultiContent.Show(this.titleLabel);
				GUI.EndGroup();
			}

			this.SetInactiveAlpha(box);
			if(selected && !box.disableChoice)
			{
				this.SetSelectedSkin(box);
			}
			else
			{
				this.SetCustomSkin();
			}

			if(this.isButton)
			{
				bool showButton = this.buttonSettings == null || this.buttonSettings.showButton;
				clicked = box.Button(this.buttonBounds, showButton, -1);
			}

			GUI.BeginGroup(this.buttonBounds);
			this.ShowContent(box);
			GUI.EndGroup();

			GUI.skin = previousSkin;
			GUI.color = previousColor;
			return clicked;
		}

		public bool Contains(Vector2 point)
		{
			return this.buttonBounds.Contains(point);
		}

		/*
		============================================================================
		New UI
		============================================================================
		*/
		/// <summary>
		/// Creates the button object (from the prefab, or a plain object when there is none) with
		/// the content labels as children; clicking it calls the callback with the index.
		/// </summary>
		public GameObject CreateObject(string name, GUIBox box, int index, bool addNoFlash,
			GameObject prefab, NewUIButtonSettings settings, GameObject parent, ButtonClick callback)
		{
			if(prefab != null)
			{
				this.buttonObject = UIHelper.InstantiateObject(prefab, name, this.buttonBounds, parent);
				if(box != null && box.uiComponent != null)
				{
					box.uiComponent.AddPrefab(prefab, this.buttonObject);
				}
			}
			else
			{
				this.buttonObject = UIHelper.CreateBaseObject(name, this.buttonBounds, parent);
				// an invisible image catches the pointer
				Image image = this.buttonObject.AddComponent<Image>();
				image.color = new Color(1, 1, 1, 0);
			}

			if(this.titleLabel != null)
			{
				GameObject titleObject = UIHelper.CreateBaseObject(name + " Title", this.titleBounds, parent);
				MultiContent.CreateObject(this.titleLabel, box, titleObject, addNoFlash, false);
				if(box != null && box.uiComponent != null)
				{
					box.uiComponent.AddObject(titleObject);
				}
			}

			Button button = this.buttonObject.GetComponent<Button>();
			if(button == null)
			{
				button = this.buttonObject.AddComponent<Button>();
			}
			button.interactable = this.active;

			UIChoiceButtonComponent choiceButton = this.buttonObject.GetComponent<UIChoiceButtonComponent>();
			if(choiceButton == null)
			{
				choiceButton = this.buttonObject.AddComponent<UIChoiceButtonComponent>();
			}
			choiceButton.Init(this, box, index, callback, settings);

			MultiContent.CreateObject(this.contentLabel, box, this.buttonObject, addNoFlash, false);
			MultiContent.CreateObject(this.infoLabel, box, this.buttonObject, addNoFlash, false);
			return this.buttonObject;
		}

		/// <summary>
		/// Forgets the button object (it went back to the pool or was destroyed with the box).
		/// </summary>
		public void ClearObject()
		{
			this.buttonObject = null;
		}
	}
}
