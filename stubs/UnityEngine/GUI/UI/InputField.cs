// Stand-in for Unity's InputField (UnityEngine.UI): an editable text; selecting or clicking it starts editing, deselecting ends it (onEndEdit); the host types by setting text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType
		{
			Standard = 0,
			Autocorrected = 1,
			IntegerNumber = 2,
			DecimalNumber = 3,
			Alphanumeric = 4,
			Name = 5,
			EmailAddress = 6,
			Password = 7,
			Pin = 8,
			Custom = 9
		}

		public enum LineType
		{
			SingleLine = 0,
			MultiLineSubmit = 1,
			MultiLineNewline = 2
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		private string m_Text = "";
		private Text m_TextComponent;
		private Graphic m_Placeholder;
		private ContentType m_ContentType = ContentType.Standard;
		private LineType m_LineType = LineType.SingleLine;
		private int m_CharacterLimit;
		private bool m_ReadOnly;
		private char m_AsteriskChar = '*';
		private SubmitEvent m_OnEndEdit = new SubmitEvent();
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[NonSerialized]
		private bool m_Focused;

		protected InputField()
		{
		}

		// setting it cuts it to the character limit (and to one line for a single line field), shows it and invokes onValueChanged
		public string text
		{
			get { return this.m_Text; }
			// Unity runs each character through the content type's validation, so an IntegerNumber
			// field drops letters there, but this stub keeps every character.
			set
			{
				string input = value ?? "";
				if(this.m_LineType == LineType.SingleLine)
				{
					input = input.Replace("\r", "").Replace("\n", "");
				}
				if(this.m_CharacterLimit > 0 && input.Length > this.m_CharacterLimit)
				{
					input = input.Substring(0, this.m_CharacterLimit);
				}
				if(input == this.m_Text)
				{
					return;
				}
				this.m_Text = input;
				this.UpdateLabel();
				this.m_OnValueChanged.Invoke(this.m_Text);
			}
		}

		public Text textComponent
		{
			get { return this.m_TextComponent; }
			set { this.m_TextComponent = value; this.UpdateLabel(); }
		}

		public Graphic placeholder
		{
			get { return this.m_Placeholder; }
			set { this.m_Placeholder = value; this.UpdateLabel(); }
		}

		public ContentType contentType
		{
			get { return this.m_ContentType; }
			// Unity's setter also forces SingleLine for number, email, name, password and pin
			// types, while here only the label is refreshed.
			set { this.m_ContentType = value; this.UpdateLabel(); }
		}

		public LineType lineType
		{
			get { return this.m_LineType; }
			set { this.m_LineType = value; }
		}

		public bool multiLine
		{
			get { return this.m_LineType != LineType.SingleLine; }
		}

		public int characterLimit
		{
			get { return this.m_CharacterLimit; }
			set { this.m_CharacterLimit = Math.Max(0, value); }
		}

		public bool readOnly
		{
			get { return this.m_ReadOnly; }
			set { this.m_ReadOnly = value; }
		}

		public char asteriskChar
		{
			get { return this.m_AsteriskChar; }
			set { this.m_AsteriskChar = value; this.UpdateLabel(); }
		}

		public SubmitEvent onEndEdit
		{
			get { return this.m_OnEndEdit; }
			set { this.m_OnEndEdit = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return this.m_OnValueChanged; }
			set { this.m_OnValueChanged = value; }
		}

		public bool isFocused
		{
			get { return this.m_Focused; }
		}

		// the text component shows the text (masked for passwords); the placeholder shows while the text is empty
		private void UpdateLabel()
		{
			if(this.m_TextComponent != null)
			{
				this.m_TextComponent.text = this.m_ContentType == ContentType.Password || this.m_ContentType == ContentType.Pin ?
					new string(this.m_AsteriskChar, this.m_Text.Length) : this.m_Text;
			}
			if(this.m_Placeholder != null)
			{
				this.m_Placeholder.enabled = this.m_Text.Length == 0;
			}
		}

		public void ActivateInputField()
		{
			if(!this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			// Focus starts at once here and needs no textComponent, while Unity's field requires a
			// text component with a font and turns focus on at its next update.
			this.m_Focused = true;
		}

		// ends editing: onEndEdit gets the text
		public void DeactivateInputField()
		{
			if(!this.m_Focused)
			{
				return;
			}
			this.m_Focused = false;
			this.m_OnEndEdit.Invoke(this.m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			this.ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			this.DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.ActivateInputField();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if(!this.m_Focused)
			{
				this.ActivateInputField();
			}
		}

		protected override void OnDisable()
		{
			this.DeactivateInputField();
			base.OnDisable();
		}
	}
}
