/*
 * Decides whether a game object passes a filter set up in the editor. Depending on type, it
 * compares the object's name or tag with a string resolved through the schematic, or checks the
 * object for a component named by that string. The raw result is then compared with isValid, so
 * the same setup can either require a match or exclude it.
 */
using UnityEngine;
using System;

namespace Makinom.Schematics
{
    /// <summary>
    /// Checks if the game object matches a given name.
    /// </summary>

    public class CheckGameObjectName : BaseData
    {
        [EditorHelp("Check Type", "Select how the object will be checked:\n- Name: The object's name will be checked.\n- Tag: The object's tag will be checked.\n- Component: The object is checked for an attached component.")]
        public FindObjectTypeSimple type = FindObjectTypeSimple.Name;

        [EditorHelp("Name", "The name or tag of the object, or the name of the component.")]
        [EditorInfo(expandWidth = true)]
        public SchematicString name = new SchematicString();

        /// <summary>
        /// Only the Name and Tag branches of CheckObject read this. The Component branch ignores
        /// it.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The game object's name/tag equals the defined value.\n- Starts With: The game object's name/tag starts with the defined value.\n- Ends With: The game object's name/tag ends with the defined value.\n- Contains: The game object's name/tag contains the defined value.")]
        [EditorLayout(
            new string[] { "type", "type" },
            new object[] { FindObjectTypeSimple.Name, FindObjectTypeSimple.Tag },
            needed = Needed.Or, endCheckGroup = true)]
        public StringValueCheck check = StringValueCheck.IsEqual;

        [EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
        public bool isValid = true;

        public bool CheckObject(GameObject gameObject, Schematic schematic)
        {
            if (type == FindObjectTypeSimple.Name)
            {
                // Comparing with isValid inverts the outcome when isValid is false. For example,
                // with isValid false, check Contains, value 'Enemy' and object name 'Player',
                // CheckValue gives false, and false == false returns true.
                return isValid == ValueHelper.CheckValue(gameObject.name, name.GetValue(schematic), check);
            }
            else if (FindObjectTypeSimple.Tag == type)
            {
                return isValid == ValueHelper.CheckValue(gameObject.tag, name.GetValue(schematic), check);
            }
            else if (FindObjectTypeSimple.Component == type)
            {
                // The component counts as found when ComponentHelper.Get returns non-null for the
                // resolved name. isValid then decides whether finding it passes or fails.
                return isValid == (ComponentHelper.Get(gameObject, name.GetValue(schematic)) != null);
            }
            // This is reached only for a type value other than the three handled ones. It returns
            // false regardless of isValid.
            return false;
        }
    }
}
