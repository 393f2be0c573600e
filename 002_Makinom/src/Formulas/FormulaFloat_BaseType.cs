/*
 * Turns one game or formula source into a float for a formula calculation. Each concrete subclass
 * overrides GetValue and reads whatever it needs from the FormulaCall passed in. UpdateEnumToType
 * maps a stored integer to the full type name of one of these subclasses.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A base type for formulas that contain float values.
    /// </summary>
    public abstract class FormulaFloat_BaseType : BaseTypeData
    {
        /// <summary>
        /// Each override builds its float from the call and its own fields. Subclasses in this set
        /// answer 0 when their source is missing, rather than throwing.
        /// </summary>
        public abstract float GetValue(FormulaCall call);

        /// <summary>
        /// The integer acts as a fixed index, so reordering or removing a case changes which type
        /// an already stored number resolves to. Type.ToString yields the namespace-qualified name,
        /// so 12 gives "Makinom.Formulas.FormulaFloat_FormulaType".
        /// </summary>
        public static string UpdateEnumToType(int enumValue)
        {
            switch (enumValue)
            {
                case 0: return typeof(FormulaFloat_ValueType).ToString();
                case 1: return typeof(FormulaFloat_RandomType).ToString();
                case 2: return typeof(FormulaFloat_CurrentValueType).ToString();
                case 3: return typeof(FormulaFloat_IntVariableType).ToString();
                case 4: return typeof(FormulaFloat_FloatVariableType).ToString();
                case 5: return typeof(FormulaFloat_Vector3VariableType).ToString();
                case 6: return typeof(FormulaFloat_PlayerPrefsType).ToString();
                case 7: return typeof(FormulaFloat_StringListCountType).ToString();
                case 8: return typeof(FormulaFloat_BoolListCountType).ToString();
                case 9: return typeof(FormulaFloat_IntListCountType).ToString();
                case 10: return typeof(FormulaFloat_FloatListCountType).ToString();
                case 11: return typeof(FormulaFloat_Vector3ListCountType).ToString();
                case 12: return typeof(FormulaFloat_FormulaType).ToString();
                case 13: return typeof(FormulaFloat_InputKeyAxisType).ToString();
                case 14: return typeof(FormulaFloat_GameObjectType).ToString();
                case 15: return typeof(FormulaFloat_LayerMaskType).ToString();
                case 16: return typeof(FormulaFloat_DeltaTimeType).ToString();
                case 17: return typeof(FormulaFloat_TimeType).ToString();
                case 18: return typeof(FormulaFloat_GameTimeType).ToString();
                case 19: return typeof(FormulaFloat_TimeOfDayType).ToString();
                case 20: return typeof(FormulaFloat_DateAndTimeType).ToString();
                case 21: return typeof(FormulaFloat_Deg2RadType).ToString();
                case 22: return typeof(FormulaFloat_Rad2DegType).ToString();
                case 23: return typeof(FormulaFloat_EpsilonType).ToString();
                case 24: return typeof(FormulaFloat_PiType).ToString();
                case 25: return typeof(FormulaFloat_InfinityType).ToString();
                case 26: return typeof(FormulaFloat_NegativeInfinityType).ToString();
                case 27: return typeof(FormulaFloat_GlobalInputIDType).ToString();
                case 28: return typeof(FormulaFloat_LocalInputIDType).ToString();
                case 29: return typeof(FormulaFloat_GridSizeType).ToString();
                case 30: return typeof(FormulaFloat_GridMaxIndexType).ToString();
                case 31: return typeof(FormulaFloat_RadiusType).ToString();
                case 32: return typeof(FormulaFloat_TimeScaleType).ToString();
                case 33: return typeof(FormulaFloat_UnityInputAxisType).ToString();
                case 34: return typeof(FormulaFloat_DistanceType).ToString();
            }

            // Any number outside 0 to 34, such as 35 or -1, falls back to the plain value type's
            // name instead of failing.
            return typeof(FormulaFloat_ValueType).ToString();
        }
    }
}
