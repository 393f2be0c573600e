using System;

namespace Makinom
{
	/// <summary>
	/// Abstract bool value type, depending on the implementation the bool can be fixed or come from variables.
	/// </summary>
	public abstract class BoolValue_BaseType : BaseTypeData
	{
		#region Base Methods
		/// <summary>
		/// Gets the bool value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public abstract bool GetValue (DataCall call);


		//----------------------------------


		/// <summary>
		/// Helper method to convert an enumerator value to a BoolValue setting type (type name).
		/// </summary>
		/// <returns>BoolValue setting type string.</returns>
		/// <param name="enumValue">Enumerator value (integer).</param>
		public static string UpdateEnumToType (int enumValue)
		{
			if (enumValue == 0)											// ValueType
			{
				return typeof(BoolValue_ValueType).ToString();
			}
			else if (enumValue == 1)									// BoolVariableType
			{
				return typeof(BoolValue_BoolVariableType).ToString();
			}
			else if (enumValue == 2)									// PauseStateType
			{
				return typeof(BoolValue_PauseStateType).ToString();
			}
			else if (enumValue == 3)									// InputKeyButtonType
			{
				return typeof(BoolValue_InputKeyButtonType).ToString();
			}
			else if (enumValue == 4)									// UnityInputButtonType
			{
				return typeof(BoolValue_UnityInputButtonType).ToString();
			}
			else
			{
				return typeof(BoolValue_ValueType).ToString();
			}
		}
		#endregion
	}
}
