/*
 * The new UI button of a choice: a click on the object's Button calls the choice's callback with
 * its index, and the button's children are faded when it is inactive. Clear detaches it when the
 * object goes back to the pool.
 */
using Makinom.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class UIChoiceButtonComponent : MonoBehaviour
	{
		private ChoiceContent choice;

		private GUIBox box;

		private int index = -1;

		private ButtonClick callback;

		private NewUIButtonSettings settings;

		private Button button;

		public ChoiceContent Choice
		{
			get { return this.choice; }
		}

		public int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// Connects the object's Button to the choice.
		/// </summary>
		public void Init(ChoiceContent choice, GUIBox box, int index, ButtonClick callback, NewUIButtonSettings settings)
		{
			this.Clear();
			this.choice = choice;
			this.box = box;
			this.index = index;
			this.callback = callback;
			this.settings = settings;
			this.button = this.GetComponent<Button>();
			if(this.button != null)
			{
				this.button.onClick.AddListener(this.Clicked);
			}
			this.UpdateColors();
		}

		/// <summary>
		/// Detaches the button from its choice.
		/// </summary>
		public void Clear()
		{
			if(this.button != null)
			{
				this.button.onClick.RemoveListener(this.Clicked);
			}
			this.button = null;
			this.choice = null;
			this.box = null;
			this.index = -1;
			this.callback = null;
		}

		private void Clicked()
		{
			if(this.choice != null && this.choice.Active && this.callback != null)
			{
				if(this.box != null && this.box.controlable && this.box.focusable && !this.box.Focused)
				{
					Maki.GUI.Focus = this.box;
				}
				this.callback(this.index);
			}
		}

		/// <summary>
		/// Fades the button's child graphics by the settings while the choice is inactive.
		/// </summary>
		public void UpdateColors()
		{
			if(this.choice != null && this.settings != null &&
				ChildColorFadeMode.None != this.settings.fadeMode)
			{
				Color color = this.choice.Active ? Color.white :
					(this.settings.useInactiveColor ? this.settings.inactiveColor : new Color(1, 1, 1, 0.5f));
				Graphic[] graphics = this.GetComponentsInChildren<Graphic>();
				for(int i = 0; i < graphics.Length; i++)
				{
					if(graphics[i].gameObject != this.gameObject)
					{
						if(ChildColorFadeMode.Alpha == this.settings.fadeMode)
						{
							Color c = graphics[i].color;
							c.a = color.a;
							graphics[i].color = c;
						}
						else
						{
							graphics[i].color = color;
						}
					}
				}
			}
		}

		private void Update()
		{
			if(this.button != null && this.choice != null && this.button.interactable != this.choice.Active)
			{
				this.button.interactable = this.choice.Active;
				this.UpdateColors();
			}
		}
	}
}
