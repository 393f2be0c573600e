/*
 * Records a type's full name and its display text: the short type name with empty help text, or
 * the values given by an EditorSettingInfoAttribute.
 */
using UnityEngine;
namespace Makinom{
	public class SettingInfo {
		public string[] text;
		public string listName;
		public string listHelpText;
		public System.Type type;
		public string typeString;
		public SettingInfo(System.Type type) {
			this.type = type;
			typeString = this.type.ToString();
			// Without an attribute, text[0] holds the short type name, which listName reuses, and
			// the other two entries stay empty.
			text = new string[] { type.Name, "", "" };
			listName = text[0];
			listHelpText = "";
		}
		public SettingInfo(System.Type type, EditorSettingInfoAttribute info) {
			this.type = type;
			typeString = this.type.ToString();
			text = info.text;
			listName = info.listName;
			listHelpText = info.listHelpText;
		}
	}
}
