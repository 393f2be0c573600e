using System;
using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Abstract float value type, depending on the implementation the float can be fixed or come from variables.
	/// </summary>
	public abstract class FloatValue_BaseType : BaseTypeData
	{
		#region Base Methods
		/// <summary>
		/// Gets the float value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public abstract float GetValue (DataCall call);


		//----------------------------------


		/// <summary>
		/// Helper method to convert an enumerator value to a FloatValue setting type (type name).
		/// </summary>
		/// <returns>FloatValue setting type string.</returns>
		/// <param name="enumValue">Enumerator value (integer).</param>
		public static string UpdateEnumToType (int enumValue)
		{
			if (enumValue == 0)											// ValueType
			{
				return typeof(FloatValue_ValueType).ToString();
			}
			else if (enumValue == 1)									// RandomType
			{
				return typeof(FloatValue_RandomType).ToString();
			}
			else if (enumValue == 2)									// IntVariableType
			{
				return typeof(FloatValue_IntVariableType).ToString();
			}
			else if (enumValue == 3)									// FloatVariableType
			{
				return typeof(FloatValue_FloatVariableType).ToString();
			}
			else if (enumValue == 4)									// Vector3VariableType
			{
				return typeof(FloatValue_Vector3VariableType).ToString();
			}
			else if (enumValue == 5)									// PlayerPrefsType
			{
				return typeof(FloatValue_PlayerPrefsType).ToString();
			}
			else if (enumValue == 6)									// StringListCountType
			{
				return typeof(FloatValue_StringListCountType).ToString();
			}
			else if (enumValue == 7)									// BoolListCountType
			{
				return typeof(FloatValue_BoolListCountType).ToString();
			}
			else if (enumValue == 8)									// IntListCountType
			{
				return typeof(FloatValue_IntListCountType).ToString();
			}
			else if (enumValue == 9)									// FloatListCountType
			{
				return typeof(FloatValue_FloatListCountType).ToString();
			}
			else if (enumValue == 10)									// Vector3ListCountType
			{
				return typeof(FloatValue_Vector3ListCountType).ToString();
			}
			else if (enumValue == 11)									// FormulaType
			{
				return typeof(FloatValue_FormulaType).ToString();
			}
			else if (enumValue == 12)									// InputKeyAxisType
			{
				return typeof(FloatValue_InputKeyAxisType).ToString();
			}
			else if (enumValue == 13)									// GameObjectType
			{
				return typeof(FloatValue_GameObjectType).ToString();
			}
			else if (enumValue == 14)									// LayerMaskType
			{
				return typeof(FloatValue_LayerMaskType).ToString();
			}
			else if (enumValue == 15)									// DeltaTimeType
			{
				return typeof(FloatValue_DeltaTimeType).ToString();
			}
			else if (enumValue == 16)									// TimeType
			{
				return typeof(FloatValue_TimeType).ToString();
			}
			else if (enumValue == 17)									// GameTimeType
			{
				return typeof(FloatValue_GameTimeType).ToString();
			}
			else if (enumValue == 18)									// TimeOfDayType
			{
				return typeof(FloatValue_TimeOfDayType).ToString();
			}
			else if (enumValue == 19)									// DateAndTimeType
			{
				return typeof(FloatValue_DateAndTimeType).ToString();
			}
			else if (enumValue == 20)									// Deg2RadType
			{
				return typeof(FloatValue_Deg2RadType).ToString();
			}
			else if (enumValue == 21)									// Rad2DegType
			{
				return typeof(FloatValue_Rad2DegType).ToString();
			}
			else if (enumValue == 22)									// EpsilonType
			{
				return typeof(FloatValue_EpsilonType).ToString();
			}
			else if (enumValue == 23)									// PiType
			{
				return typeof(FloatValue_PiType).ToString();
			}
			else if (enumValue == 24)									// InfinityType
			{
				return typeof(FloatValue_InfinityType).ToString();
			}
			else if (enumValue == 25)									// NegativeInfinityType
			{
				return typeof(FloatValue_NegativeInfinityType).ToString();
			}
			else if (enumValue == 26)									// GlobalInputIDType
			{
				return typeof(FloatValue_GlobalInputIDType).ToString();
			}
			else if (enumValue == 27)									// LocalInputIDType
			{
				return typeof(FloatValue_LocalInputIDType).ToString();
			}
			else if (enumValue == 28)									// GridSizeType
			{
				return typeof(FloatValue_GridSizeType).ToString();
			}
			else if (enumValue == 29)									// GridMaxIndexType
			{
				return typeof(FloatValue_GridMaxIndexType).ToString();
			}
			else if (enumValue == 30)									// RadiusType
			{
				return typeof(FloatValue_RadiusType).ToString();
			}
			else if (enumValue == 31)									// TimeScaleType
			{
				return typeof(FloatValue_TimeScaleType).ToString();
			}
			else if (enumValue == 32)									// UnityInputAxisType
			{
				return typeof(FloatValue_UnityInputAxisType).ToString();
			}
			else if (enumValue == 33)									// DistanceType
			{
				return typeof(FloatValue_DistanceType).ToString();
			}
			else
			{
				return typeof(FloatValue_ValueType).ToString();
			}
		}


		//----------------------------------


		/// <summary>
		/// Gets the variable handlers used in this setting.
		/// </summary>
		/// <param name="list">List where handlers are added.</param>
		/// <param name="call">Internal data.</param>
		public virtual void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			
		}
		#endregion
	}
}
