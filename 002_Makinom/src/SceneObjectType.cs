/*
 * Describes a kind of scene object whose settings are shared by every scene object of that type,
 * such as the cursor change a scene object falls back to when it has no cursor of its own. The
 * type's ID is the base data's realID, which also feeds the icon text code.
 */
using UnityEngine;
using System;

namespace Makinom
{
	public class SceneObjectType : BaseLanguageData, IContentSimple, ICustomTextCodes
	{
		[EditorHelpAttribute("Object Variable Text Codes", "Variable text codes will use the values of object variables attached to the game object with the 'Scene Object' component.\nIf disabled, global variables will be used for variable text codes.", "")]
		[EditorInfoAttribute("Base Settings", "Settings of this scene object type.", "", endFoldout = true)]
		public bool useObjectVariableTextCodes = false;
		
		[EditorInfoAttribute("Cursor Change", "Scene objects of this scene object type can change the cursor while being over the scene object.\nScene objects can optionally override the cursor of their scene object type.The game object with the 'Scene Object' component needs a collider attached for this to work.", "", endFoldout = true)]
		public CursorChange cursorChange = new CursorChange();
		
		[EditorInfoAttribute("Custom Text Codes", "Scene Objects can overrule custom text codes defined in 'Menus > Text Codes'.\nDialogues will first use text codes of the speaker's actor (e.g. coming from a scene object component), before using the default custom text codes.", "", endFoldout = true)]
		[EditorArrayAttribute(false, "Add Custom Text Code", "Adds a custom text code.", "", "Remove", "Removes this custom text code.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new [] { "Custom Text Code", "Define the text code and its replacement text.", "" })]
		public CustomTextCode[] textCode = new CustomTextCode[0];
		
		public SceneObjectType() : base() {}
		public SceneObjectType(string name) : base(name) {}
		
		public int ID { get { return realID; } }
		
		/// <summary>
		/// Wraps the realID between the scene object type icon tag and the close tag; with realID 3
		/// the result is the icon tag, then "3", then the close tag.
		/// </summary>
		public string IconTextCode { get { return TextCode.SceneObjectTypeIcon + realID + TextCode.CloseTag; } }
		
		/// <summary>
		/// Applies each custom text code in array order to the same string, so a later code sees
		/// the text left by earlier ones; an empty array leaves the text unchanged.
		/// </summary>
		public void ReplaceCustomTextCodes(ref string text)
		{
			for(int i = 0; i < textCode.Length; i++)
			{ textCode[i].Replace(ref text); }
		}
	}
}
