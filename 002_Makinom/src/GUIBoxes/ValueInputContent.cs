/*
 * A dialogue whose entries are value inputs (number, text and button fields) instead of choices.
 * The selected input is changed with the vertical key, its value with the horizontal key or the
 * field itself; every change (and a used accept on an input) is reported to the control interface
 * as IValueInputChoice.ValueInputChanged. Accept on an input that doesn't use it is Ok.
 */
using System.Collections.Generic;
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	public class ValueInputContent : DialogueContent
	{
		protected List<BaseValueInput> inputs;

		// horizontal key, to change a value once per press
		protected bool horizontalDown = false;

		public ValueInputContent(string text, string name, List<BaseValueInput> inputs, IChoice controlInterface, Portrait portrait) :
			base(text, name, null, controlInterface, portrait, 0)
		{
			this.inputs = inputs != null ? inputs : new List<BaseValueInput>();
		}

		public List<BaseValueInput> Inputs
		{
			get { return this.inputs; }
		}

		protected override int SelectionCount
		{
			get { return this.inputs != null ? this.inputs.Count : 0; }
		}

		/// <summary>
		/// Lays out the inputs in rows below the text, their fields aligned in one column.
		/// </summary>
		protected override void CalculateEntries(float width)
		{
			if(this.inputs != null && this.inputs.Count > 0)
			{
				Rect textBounds = new Rect(0, this.contentHeight, width, 0);
				float height = this.contentHeight;
				float maxXPos = 0;
				float maxValueWidth = 0;
				for(int i = 0; i < this.inputs.Count; i++)
				{
					this.inputs[i].CreateField(this.box, ref textBounds, ref height, ref maxXPos, ref maxValueWidth);
				}
				for(int i = 0; i < this.inputs.Count; i++)
				{
					this.inputs[i].AlignField(this.box, maxXPos, maxValueWidth);
				}
				this.contentHeight = height;
			}
		}

		private void ValueChanged(int index)
		{
			IValueInputChoice valueChoice = this.controlInterface as IValueInputChoice;
			if(valueChoice != null)
			{
				valueChoice.ValueInputChanged(index, this.box);
			}
		}

		/*
		============================================================================
		Input
		============================================================================
		*/
		protected override void InputTick()
		{
			if(this.inputs != null && this.selection >= 0 && this.selection < this.inputs.Count)
			{
				InputKey horizontal = this.box.Controls.HorizontalKey;
				if(horizontal != null)
				{
					float axis = horizontal.GetAxis(this.box.InputID);
					if(axis > 0.5f || axis < -0.5f)
					{
						if(!this.horizontalDown)
						{
							this.horizontalDown = true;
							if(this.inputs[this.selection].HorizontalChange(axis > 0 ? 1 : -1))
							{
								this.ValueChanged(this.selection);
							}
						}
					}
					else
					{
						this.horizontalDown = false;
					}
				}
			}
			base.InputTick();
		}

		protected override void AcceptPressed()
		{
			if(this.inputs != null && this.selection >= 0 && this.selection < this.inputs.Count &&
				this.inputs[this.selection].OkPressed())
			{
				if(this.box.Audio != null)
				{
					this.box.Audio.PlayAccept();
				}
				this.ValueChanged(this.selection);
			}
			else
			{
				this.Ok();
			}
		}

		public override bool MouseOverSelection(Vector2 position)
		{
			if(this.inputs != null && this.InContentBounds(position))
			{
				this.GetInBoxPosition(ref position);
				for(int i = 0; i < this.inputs.Count; i++)
				{
					if(this.inputs[i].bounds.Contains(position))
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
		protected override void ShowEntries()
		{
			if(this.inputs != null)
			{
				bool selectable = this.box.controlable && this.box.Focused;
				for(int i = 0; i < this.inputs.Count; i++)
				{
					if(this.inputs[i].ShowField(this.box, i, selectable && i == this.selection) && this.ClickUsable)
					{
						this.SetSelection(i, true);
						this.ValueChanged(i);
					}
				}
			}
		}

		/*
		============================================================================
		New UI
		============================================================================
		*/
		protected override void CreateEntryObjects(GameObject panel)
		{
			if(this.inputs != null)
			{
				for(int i = 0; i < this.inputs.Count; i++)
				{
					this.inputs[i].CreateObject(i, this.box, panel, this.InputChanged);
				}
			}
		}

		private void InputChanged(int index)
		{
			if(this.inputs != null && index >= 0 && index < this.inputs.Count && !this.box.disableChoice)
			{
				this.inputs[index].UpdateObjectInput();
				this.ValueChanged(index);
			}
		}

		public override void Clear()
		{
			base.Clear();
			if(this.inputs != null)
			{
				for(int i = 0; i < this.inputs.Count; i++)
				{
					this.inputs[i].ClearObject();
				}
			}
		}
	}
}
