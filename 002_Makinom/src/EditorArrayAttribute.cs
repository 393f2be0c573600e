/*
 * Describes how an array field is edited: the texts of its add and remove buttons (name, help
 * text, info each), whether entries can be copied and moved, how many entries can't be removed,
 * and whether the entries are shown in foldouts (with their own texts, or one per language for
 * language arrays of dataType). callbackRemove and removeType/removeCheckField tell the editor what
 * to update when an entry is removed.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Editor settings of an array field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class EditorArrayAttribute : EditorAttribute
	{
		/// <summary>
		/// The entries are shown compact, each with its remove button on the same line.
		/// </summary>
		public bool compact = false;

		/// <summary>
		/// Name, help text and info text of the add button.
		/// </summary>
		public string[] addText = new string[] { "Add", "", "" };

		/// <summary>
		/// Name, help text and info text of the remove button.
		/// </summary>
		public string[] removeText = new string[] { "Remove", "", "" };

		/// <summary>
		/// The kind of data the entries are (e.g. DataType.String for language texts, Int by default).
		/// </summary>
		public DataType dataType = DataType.Int;

		public bool isCopy = false;

		public bool isMove = false;

		public bool isHorizontal = false;

		public int noRemoveCount = 0;


		// foldouts
		public bool foldout = false;

		public bool foldoutDefault = true;

		public string[] foldoutText = null;

		public bool languageFoldout = false;


		// remove callbacks
		public string callbackRemove = "";

		public DataType removeType = DataType.Int;

		public string removeCheckField = "";


		public EditorArrayAttribute()
		{
		}

		public EditorArrayAttribute(DataType dataType)
		{
			this.dataType = dataType;
		}

		public EditorArrayAttribute(bool compact, string addName, string addHelp, string addInfo,
			string removeName, string removeHelp, string removeInfo)
		{
			this.compact = compact;
			addText = new string[] { addName, addHelp, addInfo };
			removeText = new string[] { removeName, removeHelp, removeInfo };
		}
	}
}
