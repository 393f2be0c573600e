/*
 * Base of the value inputs shown in a GUI box (number fields, text fields, buttons): a field name
 * label and the field's rect. CreateField lays out one row (the name, then the field to the right
 * of it), AlignField moves the field to a shared column, ShowField draws it (legacy GUI; true when
 * the value changed) and CreateObject builds its objects (new UI). The base class lays out and
 * shows the name with a text field sized row, which the inputs adjust.
 */
using UnityEngine;

namespace Makinom.UI
{
	public abstract class BaseValueInput
	{
		public string fieldName = "";

		/// <summary>
		/// The laid-out field name.
		/// </summary>
		public MultiContent fieldNameContent;

		/// <summary>
		/// The row of this input (name and field) within the box's content.
		/// </summary>
		public Rect bounds;

		/// <summary>
		/// The area of the input field.
		/// </summary>
		public Rect fieldRect;

		/// <summary>
		/// An empty line is added before this input.
		/// </summary>
		public bool addEmptyLine = false;

		/// <summary>
		/// New UI: the input's object, destroyed with the content unless it went to the pool.
		/// </summary>
		public GameObject gameObject;

		public bool destroyGameObject = true;

		public BaseValueInput()
		{
		}

		/// <summary>
		/// Lays out the row at contentHeight and moves contentHeight below it; maxXPos and
		/// newValueWidth are raised to this field's start and value width.
		/// </summary>
		public virtual void CreateField(GUIBox box, ref Rect textBounds, ref float contentHeight, ref float maxXPos, ref float newValueWidth)
		{
			float fieldHeight = 0;
			if(Maki.GUI.IsNewUI)
			{
				fieldHeight = UIHelper.CalculateTextSize("Field", box.Settings.textFormat).y;
			}
			else
			{
				GUIStyle style = new GUIStyle(box.lastSkin != null ? box.lastSkin.textField : GUI.skin.textField);
				style.wordWrap = false;
				box.Settings.textFormat.SetTextFormat(style);
				fieldHeight = style.CalcSize(new GUIContent("Field")).y;
			}

			if(contentHeight > 0)
			{
				contentHeight += box.Settings.textFormat.lineSpacing;
			}
			if(this.addEmptyLine)
			{
				contentHeight += fieldHeight + box.Settings.textFormat.lineSpacing;
			}

			textBounds.y = contentHeight;
			this.bounds = new Rect(0, contentHeight, textBounds.width, 0);

			float nameWidth = 0;
			float rowHeight = fieldHeight;
			this.fieldNameContent = null;
			if(this.fieldName != "")
			{
				this.fieldNameContent = new MultiContent(
					TextHelper.ReplaceSpecials(this.fieldName, Maki.Game.Variables),
					null, null, textBounds,
					box.Settings.heightAdjustment, box.Settings.oneline,
					box.Settings.textFormat, box.IconSize);
				nameWidth = this.fieldNameContent.bounds.width + box.Settings.inputFieldSpacing;
				// the label's bounds reach from the content's top
				float nameHeight = this.fieldNameContent.bounds.height - textBounds.y;
				if(rowHeight < nameHeight)
				{
					rowHeight = nameHeight;
				}
			}

			this.fieldRect = new Rect(nameWidth, contentHeight, textBounds.width - nameWidth, rowHeight);
			contentHeight += rowHeight;
			this.bounds.height = rowHeight;

			if(maxXPos < this.fieldRect.x)
			{
				maxXPos = this.fieldRect.x;
			}
		}

		/// <summary>
		/// Moves the field's start to newX, keeping its right edge.
		/// </summary>
		public virtual void AlignField(GUIBox box, float newX, float newValueWidth)
		{
			float diff = newX - this.fieldRect.x;
			this.fieldRect.x = newX;
			this.fieldRect.width -= diff;
		}

		/// <summary>
		/// Draws the field name (legacy GUI); the inputs draw their field and tell if the value
		/// changed.
		/// </summary>
		public virtual bool ShowField(GUIBox box, int index, bool selected)
		{
			MultiContent.Show(this.fieldNameContent);
			return false;
		}

		/// <summary>
		/// Changes the value by a horizontal input step; true if it changed.
		/// </summary>
		public virtual bool HorizontalChange(int add)
		{
			return false;
		}

		/// <summary>
		/// The accept key on this input; true if the input used it.
		/// </summary>
		public virtual bool OkPressed()
		{
			return false;
		}

		/// <summary>
		/// Builds the field name's objects (new UI); the inputs add their field objects, calling
		/// back with the index when the value changes.
		/// </summary>
		public virtual void CreateObject(int index, GUIBox box, GameObject parent, ButtonClick callback)
		{
			this.destroyGameObject = true;
			MultiContent.CreateObject(this.fieldNameContent, box, parent, false, false);
		}

		/// <summary>
		/// The input's objects are released (detach listeners).
		/// </summary>
		public virtual void ToPool()
		{
		}

		/// <summary>
		/// Reads the value back from the input's objects (new UI).
		/// </summary>
		public virtual void UpdateObjectInput()
		{
		}

		/// <summary>
		/// Releases the input's objects: listeners are detached and an own object is destroyed.
		/// </summary>
		public void ClearObject()
		{
			this.ToPool();
			if(this.gameObject != null && this.destroyGameObject &&
				this.gameObject.GetComponent<Makinom.Behaviours.UIPoolComponent>() == null)
			{
				UnityWrapper.Destroy(this.gameObject);
			}
			this.gameObject = null;
		}
	}
}
