/*
 * Sets the contract for string-producing schematic types: each concrete subclass implements
 * GetValue to compute its string for a given schematic, and may override Equals to compare
 * configurations. The static UpdateEnumToType maps an integer SchematicStringType value to the
 * name of the matching concrete class. Values it does not recognise map to the plain value type.
 */
using Makinom;

namespace Makinom.Schematics {
    // String variable schematic type.
    public abstract class SchematicString_BaseType: BaseTypeData {

        // Get the value the type is holding.
        public abstract string GetValue(Schematic schematic);

        // Update a string value type from a enum value.
        public static string UpdateEnumToType(int enumValue) {
            // Each branch compares against the enum's integer value and returns Type.ToString(),
            // which is the namespace-qualified class name, for example
            // Makinom.Schematics.SchematicString_ValueType.
            if(enumValue == (int)SchematicStringType.Value) {
                return typeof(SchematicString_ValueType).ToString();

            }else if(enumValue == (int)SchematicStringType.LocalVariable) {
                return typeof(SchematicString_LocalVariableType).ToString();

            }else if(enumValue == (int)SchematicStringType.GlobalVariable) {
                return typeof(SchematicString_GlobalVariableType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.ObjectVariable) {
                return typeof(SchematicString_ObjectVariableType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.ObjectIDVariable) {
                return typeof(SchematicString_ObjectIDVariableType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.LocalVariableList) {
                return typeof(SchematicString_LocalVariableListType).ToString();

            }else if(enumValue == (int)SchematicStringType.GlobalVariableList) {
                return typeof(SchematicString_GlobalVariableListType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.ObjectVariableList) {
                return typeof(SchematicString_ObjectVariableListType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.ObjectIDVariableList) {
                return typeof(SchematicString_ObjectIDVariableListType).ToString();
				
			}else if(enumValue == (int)SchematicStringType.PlayerPrefs) {
                return typeof(SchematicString_PlayerPrefsType).ToString();

            }else if(enumValue == (int)SchematicStringType.GameObjectName) {
                return typeof(SchematicString_GameObjectNameType).ToString();

            }else if(enumValue == (int)SchematicStringType.GameObjectTag) {
                return typeof(SchematicString_GameObjectTagType).ToString();

            }else if(enumValue == (int)SchematicStringType.SelectedDataVariable) {
                return typeof(SchematicString_SelectedDataVariableType).ToString();

            }else if(enumValue == (int)SchematicStringType.SelectedDataVariableList) {
                return typeof(SchematicString_SelectedDataVariableListType).ToString();
            }
            // Any integer not matched above, including out-of-range values, falls back to the
            // value type name. This is the same result as SchematicStringType.Value.
            return typeof(SchematicString_ValueType).ToString();
        }

        // Is the type the same as the defined check.
        public virtual bool Equals(SchematicString_BaseType check) {
            // The base version reports no match for every argument, even the same instance. A
            // subclass that does not override Equals therefore never compares equal.
            return false;
        }
    }
}
