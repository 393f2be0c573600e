/*
 * Reads text from a file path or a text asset and appends each line as a new entry to a string
 * list variable on every selected variable handler. Execute chooses the source and passes its text
 * to Read. Read splits the text into lines and adds them in order, then returns the handler list
 * to the pool. The node always moves on, even when the file is missing or no asset is set, in
 * which case nothing is added.
 */
using System;
using UnityEngine;
using System.IO;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Read Text File Lines", "Reads a text file and adds each line to a string variable list.")]
    [NodeInfo("Value/Text File")]
    public class ReadTextFileLinesNode: BaseSchematicNode {

        [EditorHelp("Use Path", "Define a path to a file that should be used.\n" +
            "If disabled, a text asset will be used.")]
        public bool usePath = false;

        [EditorHelp("Path", "Define the path to the file that will be used.")]
        [EditorLayout("usePath", true, autoInit = true)]
        public SchematicString path;

        [EditorHelp("Text Asset", "Select the text asset that will be read.")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
        public TextAsset textAsset;

        [EditorHelp("Remove Empty Lines", "Empty lines will not be stored.")]
        public bool removeEmptyLines = false;

        [EditorInfo(separator = true, titleLabel = "List Variable Settings")]
        public SchematicVariable variable = new SchematicVariable();

        public override void Execute(Schematic schematic) {
            if(usePath) {
                string fileName = path.GetValue(schematic);
                // A missing file is silently skipped; the node still finishes below.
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
            // Both "\n" and "\r\n" end a line, but a lone "\r" does not. For example, "a\r\nb\n"
            // gives "a", "b", "" without removal and "a", "b" with removal. A line containing only
            // spaces is not empty and is kept.
            var lines = text.Split(new string[] { "\n", "\r\n" },
                removeEmptyLines ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);

            string key = variable.key.GetValue(schematic);
            var list = variable.GetHandlers(schematic);
            for(int i=0; i<list.Count; i++) {
                for(int j=0; j<lines.Length; j++) {
                    // Each line is appended at the end of the list (index -1), so repeated runs
                    // keep adding rather than replacing.
                    list[i].Lists.ChangeString(key, VariableListChangeType.Add, -1, lines[j], StringOperator.Set, "");
                }
            }
            // The handler list goes back to the pool after both loops, so it must not be used past
            // this point.
            Maki.Pooling.VariableHandlerLists.Add(list);
        }

        public override string GetNodeDetails() {
            return variable.ToString() + ": " + (usePath ? path.ToString() : (textAsset != null ? textAsset.name : "null"));
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
