/*
 * Abstract base for string sources; each subclass works out its string from the DataCall in
 * GetValue. The static UpdateEnumToType turns a stored integer selector into the full type name of
 * one of the subclasses.
 */
using UnityEngine;

namespace Makinom
{
	// Base value.
	// Defines a string value for use in selection lists.
	
	public abstract class StringValue_BaseType : BaseTypeData
	{
		// Methods.
		
		public abstract string GetValue(DataCall call);
		
		// Static methods.
		
		public static string UpdateEnumToType(int enumValue)
		{
			// Maps 0 through 11 to a subclass name, e.g. 0 to Makinom.StringValue_ValueType or 7
			// to Makinom.StringValue_PlayerPrefsType; typeof(...).ToString() yields the
			// namespace-qualified name.
			if (0 == enumValue)
			{
				return typeof(StringValue_ValueType).ToString();
			}
			else
			if (1 == enumValue)
			{
				return typeof(StringValue_GlobalVariableType).ToString();
			}
			else
			if (2 == enumValue)
			{
				return typeof(StringValue_ObjectVariableType).ToString();
			}
			else
			if (3 == enumValue)
			{
				return typeof(StringValue_ObjectIDVariableType).ToString();
			}
			else
			if (4 == enumValue)
			{
				return typeof(StringValue_GlobalVariableListType).ToString();
			}
			else
			if (5 == enumValue)
			{
				return typeof(StringValue_ObjectVariableListType).ToString();
			}
			else
			if (6 == enumValue)
			{
				return typeof(StringValue_ObjectIDVariableListType).ToString();
			}
			else
			if (7 == enumValue)
			{
				return typeof(StringValue_PlayerPrefsType).ToString();
			}
			else
			if (8 == enumValue)
			{
				return typeof(StringValue_GameObjectNameType).ToString();
			}
			else
			if (9 == enumValue)
			{
				return typeof(StringValue_GameObjectTagType).ToString();
			}
			else
			if (10 == enumValue)
			{
				return typeof(StringValue_SelectedDataVariableType).ToString();
			}
			else
			if (11 == enumValue)
			{
				return typeof(StringValue_SelectedDataVariableListType).ToString();
			}

			// Any number outside 0 to 11, negatives included, falls back to the same type as 0.
			return typeof(StringValue_ValueType).ToString();
		}
	}
}
