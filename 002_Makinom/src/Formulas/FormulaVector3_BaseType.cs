/*
 * Base for formula parts that produce a Vector3; subclasses implement GetValue for a FormulaCall.
 * UpdateEnumToType converts an integer setting into the full type name of the matching subclass.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    public abstract class FormulaVector3_BaseType : BaseTypeData
    {
        public abstract Vector3 GetValue(FormulaCall call);

        /// <summary>
        /// Maps 0 to 15 onto sixteen subclass names, with the namespace included by Type.ToString.
        /// For example, 0 gives the value type, 5 the random-inside-sphere type and 14 the grid
        /// cell position type. Values outside that range, negatives included, fall back to the
        /// value type, so an unknown setting still yields a usable type name.
        /// </summary>
        public static string UpdateEnumToType(int enumValue)
        {
            // Changing the order of these branches would change which type any given integer
            // selects.
            if (enumValue == 0)
            {
                return typeof(FormulaVector3_ValueType).ToString();
            }
            else if (enumValue == 1)
            {
                return typeof(FormulaVector3_SetAxisType).ToString();
            }
            else if (enumValue == 2)
            {
                return typeof(FormulaVector3_Vector3VariableType).ToString();
            }
            else if (enumValue == 3)
            {
                return typeof(FormulaVector3_DirectionType).ToString();
            }
            else if (enumValue == 4)
            {
                return typeof(FormulaVector3_GameObjectType).ToString();
            }
            else if (enumValue == 5)
            {
                return typeof(FormulaVector3_RandomInsideSphereType).ToString();
            }
            else if (enumValue == 6)
            {
                return typeof(FormulaVector3_RandomOnSphereType).ToString();
            }
            else if (enumValue == 7)
            {
                return typeof(FormulaVector3_RandomRotationType).ToString();
            }
            else if (enumValue == 8)
            {
                return typeof(FormulaVector3_RandomRotationUniformType).ToString();
            }
            else if (enumValue == 9)
            {
                return typeof(FormulaVector3_Gravity3DType).ToString();
            }
            else if (enumValue == 10)
            {
                return typeof(FormulaVector3_Gravity2DType).ToString();
            }
            else if (enumValue == 11)
            {
                return typeof(FormulaVector3_GridSizeType).ToString();
            }
            else if (enumValue == 12)
            {
                return typeof(FormulaVector3_GridMaxIndexType).ToString();
            }
            else if (enumValue == 13)
            {
                return typeof(FormulaVector3_GridObjectIndexType).ToString();
            }
            else if (enumValue == 14)
            {
                return typeof(FormulaVector3_GridCellPositionType).ToString();
            }
            else if (enumValue == 15)
            {
                return typeof(FormulaVector3_GridCellRotationType).ToString();
            }
            else
                return typeof(FormulaVector3_ValueType).ToString();
        }
    }
}
