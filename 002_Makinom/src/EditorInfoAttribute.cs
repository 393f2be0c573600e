/*
 * Describes how a settings field is drawn in the editor: foldouts it opens (name, help text and
 * info per foldout) or closes, a separator and title label before it, the width and kind of its
 * input (text area, enum toolbar, tab popup, variable, class and field name fields), and, for the
 * type string of a value class, the base type of the selectable settings and the field they are
 * set up in. A data type given on its own makes an int field a popup selecting one entry of that
 * data (e.g. a GUI box ID); isPopup and popupType tell that to readers of the attribute.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Editor layout of a single settings field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class EditorInfoAttribute : EditorAttribute
	{
		/// <summary>
		/// The foldouts started before the field: name, help text and info text for each.
		/// </summary>
		public string[] text = new string[0];

		/// <summary>
		/// The field is a popup selecting an entry of popupType.
		/// </summary>
		public bool isPopup = false;

		/// <summary>
		/// The data type (DataType) the popup selects from.
		/// </summary>
		public object popupType = null;


		// foldouts and separators
		public bool endFoldout = false;

		public int endFolds = 1;

		public bool foldoutDefault = true;

		public bool separator = false;

		public string titleLabel = "";

		public string label = "";

		public bool indent = false;


		// field display
		public bool hide = false;

		public bool hideName = false;

		public bool noHorizontal = false;

		public bool expandWidth = false;

		public bool setWidth = false;

		public float fieldWidth = 0;

		public bool isEnumToolbar = false;

		public float toolbarWidth = 0;

		public bool isToggleLeft = false;

		public bool isTabPopup = false;

		public int tabPopupID = 0;

		public bool isTextArea = false;

		/// <summary>
		/// The kind of text area (EditorTextArea, TextEditorType, EditorAttribute.TextAreaType or an int).
		/// </summary>
		public object textAreaType = null;

		public bool isVariableField = false;

		public bool isLayerField = false;

		public bool allowSceneObjects = false;

		public bool noAutoAdd = false;


		// reflection fields
		public bool isClassField = false;

		public bool isFieldField = false;

		public Type reflectionBaseType = null;

		public string reflectionFieldName = "";

		public string reflectionPropertyFieldName = "";


		// settings type selection
		public Type settingBaseType = null;

		public string settingAutoSetup = "";


		// callbacks
		public string callbackAfter = "";

		public string instanceCallback = "";


		public EditorInfoAttribute()
		{
		}

		public EditorInfoAttribute(DataType popupType)
		{
			isPopup = true;
			this.popupType = popupType;
		}

		public EditorInfoAttribute(string name, string helpText) : this(name, helpText, "")
		{
		}

		public EditorInfoAttribute(string name, string helpText, string helpInfo)
		{
			text = new string[] { name, helpText, helpInfo };
		}

		public EditorInfoAttribute(string name, string helpText, string helpInfo, DataType popupType) : this(name, helpText, helpInfo)
		{
			isPopup = true;
			this.popupType = popupType;
		}

		/// <param name="text">Name, help text and info text of each foldout, three entries per foldout.</param>
		public EditorInfoAttribute(string[] text)
		{
			this.text = text != null ? text : new string[0];
		}
	}
}
