using Makinom;

namespace Makinom.Schematics {
    /// <summary>A variable get handler.</summary>
    public class SchematicVariableGet : SchematicVariableOriginGet {
        /// <summary>The variable key.</summary>
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public SchematicString key = new SchematicString();

        /// <summary>Creates a new instance of the "SchematicVariableGet" class.</summary>
        public SchematicVariableGet() {
        }

        /// <summary>Returns a human readable string of the data.</summary>
        /// <returns>A human readable string of the data.</returns>
        public override string ToString() {
            return key+"("+base.ToString()+")";
        }
    }
}
