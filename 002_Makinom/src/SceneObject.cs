/*
 * Holds the editor settings of a single scene object and resolves them at runtime against its
 * scene object type, which is looked up in Maki.SceneObjectTypes by typeID. The cursor comes from
 * this object only when ownCursorChange is set, and otherwise from the type. Portraits are picked
 * by portrait type, and custom text codes are applied in array order. Every lookup through the
 * type happens again on each property read, so a changed typeID takes effect at once.
 */
using UnityEngine;
using System;

namespace Makinom
{
	public class SceneObject : BaseLanguageData, IContent, IContentSimple, ICustomTextCodes
	{
		[EditorHelpAttribute("Type", "Select the scene object type.", "")]
		[EditorInfoAttribute("Object Settings", "Settings for this scene object.", "", DataType.SceneObjectType)]
		public int typeID = 0;
		
		[EditorHelpAttribute("Object Variable Text Codes", "Variable text codes will use the values of object variables attached to the game object with the 'Scene Object' component.\nIf disabled, global variables will be used for variable text codes.", "")]
		[EditorInfoAttribute(endFoldout = true)]
		public bool useObjectVariableTextCodes = false;
		
		/// <summary>
		/// Only read by Cursor when ownCursorChange is true; while it is false, this field is
		/// ignored.
		/// </summary>
		[EditorInfoAttribute(endFoldout = true)]
		[EditorLayoutAttribute("ownCursorChange", true, endCheckGroup = true, autoInit = true)]
		public CursorChange cursorChange;
		[EditorHelpAttribute("Own Cursor Change", "This scene object overrides the cursor change of the scene object type.", "")]
		[EditorInfoAttribute("Cursor Change", "Scene objects can change the cursor while being over the scene object.\nThis scene object can optionally override the cursor of the selected scene object type.The game object with the 'Scene Object' component needs a collider attached for this to work.", "")]
		public bool ownCursorChange = false;
		
		[EditorInfoAttribute(separator = true, endFoldout = true)]
		[EditorLayoutAttribute("useObjectVariables", true, endCheckGroup = true, autoInit = true)]
		public ObjectVariableSetting objectVariables;
		[EditorHelpAttribute("Use Object Variables", "Automatically adds an 'Object Variables' component to the scene object's game object.\nObject variables are used to bind variables to game objects in the scene.", "")]
		[EditorInfoAttribute("Object Variable Settings", "You can automatically add an 'Object Variables' component to the scene object's game object.\nThe object variables can be initialized with default values.", "")]
		public bool useObjectVariables = false;
		
		[EditorInfoAttribute("Portraits", "Portraits are used in dialogue nodes to display an image as speaker.", "", endFoldout = true)]
		[EditorArrayAttribute(false, "Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new [] { "Portrait", "This portrait is available in dialogue nodes.", "" })]
		public PortraitWithType[] portrait = new PortraitWithType[0];
		
		[EditorInfoAttribute("Custom Text Codes", "Scene Objects can overrule custom text codes defined in 'Menus > Text Codes'.\nDialogues will first use text codes of the speaker's actor (e.g. coming from a scene object component), before using the default custom text codes.", "", endFoldout = true)]
		[EditorArrayAttribute(false, "Add Custom Text Code", "Adds a custom text code.", "", "Remove", "Removes this custom text code.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new [] { "Custom Text Code", "Define the text code and its replacement text.", "" })]
		public CustomTextCode[] textCode = new CustomTextCode[0];
		
		public SceneObject() : base() {}
		public SceneObject(string name) : base(name) {}
		
		/// <summary>
		/// Chooses between the two cursor sources on each read; with ownCursorChange false and
		/// typeID 2, the cursor change of scene object type 2 is returned.
		/// </summary>
		public CursorChange Cursor { get { return ownCursorChange ? cursorChange : Maki.SceneObjectTypes.Get(typeID).cursorChange; } }
		
		public int ID { get { return realID; } }
		
		public int TypeID { get { return typeID; } }
		
		/// <summary>
		/// Exposes the scene object type itself through its simple content interface, again fetched
		/// by typeID on each read.
		/// </summary>
		public IContentSimple TypeContent { get { return Maki.SceneObjectTypes.Get(typeID); } }
		
		public string IconTextCode { get { return TextCode.SceneObjectIcon + realID + TextCode.CloseTag; } }
		
		/// <summary>
		/// The parameter shadows the typeID field, so entries are matched against the requested
		/// portrait type, not the scene object type. The first matching entry wins when several
		/// share a type, and null is returned when none matches or the array is empty.
		/// </summary>
		public Portrait GetPortrait(int typeID)
		{
			for(int i = 0; i < portrait.Length; i++)
			{ if(portrait[i].typeID == typeID) {return portrait[i];} }
			return null;
		}
		
		/// <summary>
		/// Follows the same order rule as the type's replacement: entries run in array order on the
		/// one string.
		/// </summary>
		public void ReplaceCustomTextCodes(ref string text)
		{
			for(int i = 0; i < textCode.Length; i++)
			{ textCode[i].Replace(ref text); }
		}
	}
}
