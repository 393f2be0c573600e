/*
 * Reads a whole text file, from a path or a text asset, and stores the complete text unsplit in a
 * string variable on each selected variable handler. Execute picks the source and passes the text
 * to Read, which sets the value on every handler and then returns the handler list to the pool. A
 * missing file or unset asset stores nothing, but the schematic still continues.
 */
using UnityEngine;
using System.IO;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Read Text File", "Reads a text file and stores it into string variables.")]
    [NodeInfo("Value/Text File")]
    public class ReadTextFileNode: BaseSchematicNode {

        [EditorHelp("Use Path", "Define a path to a file that should be used.\n" +
            "If disabled, a text asset will be used.")]
        public bool usePath = false;

        [EditorHelp("Path", "Define the path to the file that will be used.")]
        [EditorLayout("usePath", true, autoInit = true)]
        public SchematicString path;

        [EditorHelp("Text Asset", "Select the text asset that will be read.")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
        public TextAsset textAsset;

        [EditorInfo(separator = true, titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        public override void Execute(Schematic schematic) {
            if(usePath) {
                string fileName = path.GetValue(schematic);
                // When the path does not point to an existing file, nothing is read and the node
                // simply moves on.
                if(File.Exists(fileName)) {
                    using(var sr = new StreamReader(fileName)) {
                        string txt = sr.ReadToEnd();
                        sr.Close();
                        Read(txt, schematic);
                    }
                }
            }
            else if(textAsset != null) {
                Read(textAsset.text, schematic);
            }

            schematic.NodeFinished(next);
        }

        void Read(string text, Schematic schematic) {
            // The key is resolved once, so every handler receives the text under the same variable
            // name.
            string key = variable.key.GetValue(schematic);
            var list = variable.GetHandlers(schematic);
            for(int i=0; i<list.Count; i++) {
                // The Set operator replaces any previous value with the full text, line breaks
                // included.
                variable.ChangeString(schematic, list[i], key, text, StringOperator.Set, "");
            }
            // The list is returned to the pool only after the loop has finished using it.
            Maki.Pooling.VariableHandlerLists.Add(list);
        }

        public override string GetNodeDetails() {
            return variable.ToString() + ": " + (usePath ? path.ToString() : (textAsset != null ? textAsset.name : "null"));
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
