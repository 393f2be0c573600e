using Makinom;

namespace Makinom.Schematics {
    /// <summary>A variable handler.</summary>
    public class SchematicVariable : SchematicVariableOrigin {
        /// <summary>The variable key.</summary>
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public SchematicString key = new SchematicString();

        /// <summary>Creates a new instance of the "SchematicVariable" class.</summary>
        public SchematicVariable() {
        }

        /// <summary>Returns a human readable string of the data.</summary>
        /// <returns>A human readable string of the data.</returns>
        public override string ToString() {
            return key+"("+base.ToString()+")";
        }
    }
}
