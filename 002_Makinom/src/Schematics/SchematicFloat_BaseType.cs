/*
 * Defines the common shape of schematic float sources: each subclass computes a float from the
 * running Schematic through GetValue and keeps its settings in public fields. UpdateEnumToType
 * turns a numeric selector into the full type name of one of these subclasses. Any number outside
 * the known range falls back to the plain value source.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>
	/// Base of every float source class in this document; instances are configured through their
	/// fields and evaluated on demand.
	/// </summary>
	public abstract class SchematicFloat_BaseType: BaseTypeData
	{
		/// <summary>
		/// Receives the running schematic, which subclasses read for variables, time, input ID or
		/// objects; many subclasses return 0 when their lookup finds nothing.
		/// </summary>
		public abstract float GetValue(Schematic schematic);
		
		/// <summary>
		/// Returns a type name string, not an instance; Type.ToString gives the namespace-qualified
		/// name, e.g. 23 gives Makinom.Schematics.SchematicFloat_PiType.
		/// </summary>
		public static string UpdateEnumToType(int enumValue)
		{
			// The checks run in order and each number from 0 through 33 maps to one class; any
			// other input, such as -1 or 34, returns the value source name, the same as 0, so no
			// input throws.
			if (enumValue == 0) return typeof(SchematicFloat_ValueType).ToString();
			else if (enumValue == 1) return typeof(SchematicFloat_RandomType).ToString();
			else if (enumValue == 2) return typeof(SchematicFloat_IntVariableType).ToString();
			else if (enumValue == 3) return typeof(SchematicFloat_FloatVariableType).ToString();
			else if (enumValue == 4) return typeof(SchematicFloat_Vector3VariableType).ToString();
			else if (enumValue == 5) return typeof(SchematicFloat_PlayerPrefsType).ToString();
			else if (enumValue == 6) return typeof(SchematicFloat_StringListCountType).ToString();
			else if (enumValue == 7) return typeof(SchematicFloat_BoolListCountType).ToString();
			else if (enumValue == 8) return typeof(SchematicFloat_IntListCountType).ToString();
			else if (enumValue == 9) return typeof(SchematicFloat_FloatListCountType).ToString();
			else if (enumValue == 10) return typeof(SchematicFloat_Vector3ListCountType).ToString();
			else if (enumValue == 11) return typeof(SchematicFloat_FormulaType).ToString();
			else if (enumValue == 12) return typeof(SchematicFloat_InputKeyAxisType).ToString();
			else if (enumValue == 13) return typeof(SchematicFloat_GameObjectType).ToString();
			else if (enumValue == 14) return typeof(SchematicFloat_LayerMaskType).ToString();
			else if (enumValue == 15) return typeof(SchematicFloat_DeltaTimeType).ToString();
			else if (enumValue == 16) return typeof(SchematicFloat_TimeType).ToString();
			else if (enumValue == 17) return typeof(SchematicFloat_GameTimeType).ToString();
			else if (enumValue == 18) return typeof(SchematicFloat_TimeOfDayType).ToString();
			else if (enumValue == 19) return typeof(SchematicFloat_DateAndTimeType).ToString();
			else if (enumValue == 20) return typeof(SchematicFloat_Deg2RadType).ToString();
			else if (enumValue == 21) return typeof(SchematicFloat_Rad2DegType).ToString();
			else if (enumValue == 22) return typeof(SchematicFloat_EpsilonType).ToString();
			else if (enumValue == 23) return typeof(SchematicFloat_PiType).ToString();
			else if (enumValue == 24) return typeof(SchematicFloat_InfinityType).ToString();
			else if (enumValue == 25) return typeof(SchematicFloat_NegativeInfinityType).ToString();
			else if (enumValue == 26) return typeof(SchematicFloat_GlobalInputIDType).ToString();
			else if (enumValue == 27) return typeof(SchematicFloat_LocalInputIDType).ToString();
			else if (enumValue == 28) return typeof(SchematicFloat_GridSizeType).ToString();
			else if (enumValue == 29) return typeof(SchematicFloat_GridMaxIndexType).ToString();
			else if (enumValue == 30) return typeof(SchematicFloat_RadiusType).ToString();
			else if (enumValue == 31) return typeof(SchematicFloat_TimeScaleType).ToString();
			else if (enumValue == 32) return typeof(SchematicFloat_UnityInputAxisType).ToString();
			else if (enumValue == 33) return typeof(SchematicFloat_DistanceType).ToString();
			else return typeof(SchematicFloat_ValueType).ToString();
		}
	}
}
