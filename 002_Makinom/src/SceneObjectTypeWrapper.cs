/*
 * Wraps a scene object type together with the scene object component it is shown for. ID, icon and
 * icon text code pass straight through from the type. Name, short name, description and GUI
 * content first go through the component's custom text code replacement. When the type enables
 * object variable text codes, they then go through a second replacement that uses the object
 * variables found on the component's game object or its children.
 */
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom
{
	public class SceneObjectTypeWrapper : IContentSimple, ICustomTextCodes
	{
		private SceneObjectType			type;
		private SceneObjectComponent	component;

		public SceneObjectTypeWrapper(SceneObjectType type, SceneObjectComponent component)	{ this.type = type; this.component = component; }

		public int		ID				{ get { return type.ID; } }
		/// <summary>
		/// If no ObjectVariablesComponent is found, ReplaceSpecials receives null as the variable
		/// handler.
		/// </summary>
		public string	Name			{ get { if (type.useObjectVariableTextCodes) { ObjectVariablesComponent component2 = (component != null) ? ComponentHelper.GetInChildren<ObjectVariablesComponent>(component.gameObject) : null; return TextHelper.ReplaceSpecials(component.ReplaceCustomTextCodes(type.Name), (component2 != null) ? component2.Handler : null); } return component.ReplaceCustomTextCodes(type.Name); } }
		public string	ShortName		{ get { if (type.useObjectVariableTextCodes) { ObjectVariablesComponent component2 = (component != null) ? ComponentHelper.GetInChildren<ObjectVariablesComponent>(component.gameObject) : null; return TextHelper.ReplaceSpecials(component.ReplaceCustomTextCodes(type.ShortName), (component2 != null) ? component2.Handler : null); } return component.ReplaceCustomTextCodes(type.ShortName); } }
		public string	Description		{ get { if (type.useObjectVariableTextCodes) { ObjectVariablesComponent component2 = (component != null) ? ComponentHelper.GetInChildren<ObjectVariablesComponent>(component.gameObject) : null; return TextHelper.ReplaceSpecials(component.ReplaceCustomTextCodes(type.Description), (component2 != null) ? component2.Handler : null); } return component.ReplaceCustomTextCodes(type.Description); } }
		public string	IconTextCode	{ get { return type.IconTextCode; } }
		public Texture	Icon			{ get { return type.Icon; } }
		/// <summary>
		/// The text of the content taken from the type is set on that object, custom codes first
		/// and then variable codes, in the same order as the text properties.
		/// </summary>
		public GUIContent GUIContent	{ get { GUIContent content = type.GUIContent; content.text = component.ReplaceCustomTextCodes(content.text); if (type.useObjectVariableTextCodes) { ObjectVariablesComponent component2 = (component != null) ? ComponentHelper.GetInChildren<ObjectVariablesComponent>(component.gameObject) : null; content.text = TextHelper.ReplaceSpecials(content.text, (component2 != null) ? component2.Handler : null); } return content; } }

		/// <summary>
		/// Forwards to the type only; the component's own codes are not applied here.
		/// </summary>
		public void ReplaceCustomTextCodes(ref string text)				{ type.ReplaceCustomTextCodes(ref text); }
	}
}
