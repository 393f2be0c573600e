/*
 * Base for formula parts that produce a string; each subclass supplies GetValue for a FormulaCall.
 * UpdateEnumToType turns an integer setting into the full type name of a subclass. Equals gives
 * subclasses a way to compare their settings.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	public abstract class FormulaString_BaseType : BaseTypeData
	{
		public abstract string GetValue(FormulaCall call);

		/// <summary>
		/// Maps 0 to 13 onto full type names, with the namespace included by Type.ToString. For
		/// example, 9 gives the PlayerPrefs type. Any other value, negatives included, falls back
		/// to the value type.
		/// </summary>
		public static string UpdateEnumToType(int enumValue)
		{
			if (enumValue == 0)
			{
				return typeof(FormulaString_ValueType).ToString();
			}
			else if (enumValue == 1)
			{
				return typeof(FormulaString_LocalVariableType).ToString();
			}
			else if (enumValue == 2)
			{
				return typeof(FormulaString_GlobalVariableType).ToString();
			}
			else if (enumValue == 3)
			{
				return typeof(FormulaString_ObjectVariableType).ToString();
			}
			else if (enumValue == 4)
			{
				return typeof(FormulaString_ObjectIDVariableType).ToString();
			}
			else if (enumValue == 5)
			{
				return typeof(FormulaString_LocalVariableListType).ToString();
			}
			else if (enumValue == 6)
			{
				return typeof(FormulaString_GlobalVariableListType).ToString();
			}
			else if (enumValue == 7)
			{
				return typeof(FormulaString_ObjectVariableListType).ToString();
			}
			else if (enumValue == 8)
			{
				return typeof(FormulaString_ObjectIDVariableListType).ToString();
			}
			else if (enumValue == 9)
			{
				return typeof(FormulaString_PlayerPrefsType).ToString();
			}
			else if (enumValue == 10)
			{
				return typeof(FormulaString_GameObjectNameType).ToString();
			}
			else if (enumValue == 11)
			{
				return typeof(FormulaString_GameObjectTagType).ToString();
			}
			else if (enumValue == 12)
			{
				return typeof(FormulaString_SelectedDataVariableType).ToString();
			}
			else if (enumValue == 13)
			{
				return typeof(FormulaString_SelectedDataVariableListType).ToString();
			}
			else
				return typeof(FormulaString_ValueType).ToString();
		}
        /// <summary>
        /// The default answer is false, so subclasses that don't override it never compare equal,
        /// not even to themselves.
        /// </summary>
        public virtual bool Equals(FormulaString_BaseType check)
        {
            return false;
        }
	}
}
