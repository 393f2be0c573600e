/*
 * Describes a selectable settings class (e.g. a value type): its name, help text and extra info,
 * and the name and help text it is listed with in the editor's type selection. The list name may
 * hold a path ("Variable/Float") to sort the entry into a sub-menu; it defaults to the name, and
 * the list help text defaults to the help text. SettingInfo reads text, listName and listHelpText.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Name, help text and list entry of a selectable settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
	public class EditorSettingInfoAttribute : EditorAttribute
	{
		/// <summary>
		/// The name, the help text and the extra info text, in that order.
		/// </summary>
		public string[] text;

		/// <summary>
		/// The name (or menu path) used in the editor's list of settings types.
		/// </summary>
		public string listName;

		/// <summary>
		/// The help text used in the editor's list of settings types.
		/// </summary>
		public string listHelpText;

		public EditorSettingInfoAttribute(string name, string helpText) : this(name, helpText, "")
		{
		}

		public EditorSettingInfoAttribute(string name, string helpText, string helpInfo)
		{
			text = new string[] { name, helpText, helpInfo };
			listName = name;
			listHelpText = helpText;
		}
	}
}
