/*
 * Turns an editor-configured argument into a boxed value for a call, choosing between a text
 * source, a true/false source and one numeric source that serves both whole and decimal numbers.
 * GetValue evaluates the selected source against the running schematic, and ToString gives the
 * matching editor text. Both branch on type, so the three source fields are only meaningful
 * together with it.
 */
using Makinom.Schematics;


namespace Makinom.Reflection {

    /// <summary>
    /// External call parameter.
    /// </summary>
    public class ExternalCallParameter : BaseData {

        [EditorHelp("String Value", "Define the string value that will be used.","")]
        [EditorLayout("type", ExternalCallParameterType.String, endCheckGroup = true, autoInit = true)]
        public SchematicString stringValue;

        [EditorInfo(separator = true, titleLabel = "Bool Value")]
        [EditorLayout("type", ExternalCallParameterType.Bool, endCheckGroup = true, autoInit = true)]
        public SchematicBool boolValue;

        /// <summary>
        /// One numeric source backs both the Int and Float choices, and only GetValue decides
        /// whether the result is truncated.
        /// </summary>
        [EditorHelp("Int/Float Value", "Define the int/float value that will be used.", "")]
        [EditorInfo(separator = true)]
        public SchematicFloat floatValue;

        /// <summary>
        /// Type of the field.
        /// </summary>
        [EditorHelp("Field Type", "Select the type of the field or proparty:\n- String: A string value.\n- Bool: A bool value.\n- Int: An integer value.\n- Float: A float value.", "")]
        public ExternalCallParameterType type = ExternalCallParameterType.String;

        /// <summary>
        /// Gets the defined value.
        /// </summary>
        /// <returns>The value.</returns>
        public object GetValue(Schematic schematic) {
            if (type == ExternalCallParameterType.String) {
                return stringValue.GetValue(schematic);
            }
            else if (ExternalCallParameterType.Bool == type) {
                return boolValue.GetValue(schematic);
            }
            else if (ExternalCallParameterType.Int == type) {
                // The cast drops any fractional part toward zero, so 2.9 becomes 2 and -2.9
                // becomes -2, and the result is boxed as int rather than float.
                return (int)floatValue.GetValue(schematic);
            }
            else if (ExternalCallParameterType.Float == type) {
                return floatValue.GetValue(schematic);
            }

            // Reached only for a type value outside the four handled cases.
            return null;
        }

        /// <summary>
        /// Returns a humanreadable string representation of this instance.
        /// </summary>
        public override string ToString() {
            if (type == ExternalCallParameterType.String) {
                return stringValue.ToString();
            }
            else if (ExternalCallParameterType.Bool == type) {
                return boolValue.ToString();
            }
            else if (ExternalCallParameterType.Int == type || ExternalCallParameterType.Float == type) {
                return floatValue.ToString();
            }

            return "";
        }

    }

}
