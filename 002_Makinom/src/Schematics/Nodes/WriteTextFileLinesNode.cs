/*
 * Writes the string list found under a variable key to a text file, one list entry per line. The
 * variable handlers are searched in order, the first one holding a string list with that key is
 * used, and then the handler list is handed back to the pool. If no list is found, no file is
 * written.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Write TextFileLinesNode
	/// </summary>
	[EditorHelp("Write Text File Lines", "Writes a string variable list's values into a text file (each value being a line).", "")]
	[NodeInfo("Value/Text File")]
	public class WriteTextFileLinesNode : BaseSchematicNode
	{
		[EditorHelp("Path", "Define the path to the file that will be used.\nThe file will be created if it doesn't exist.", "")]
		public SchematicString path = new SchematicString();

		[EditorInfo(separator = true, titleLabel = "List Variable Settings")]
		public SchematicVariable variable = new SchematicVariable();

		public override void Execute(Schematic schematic)
		{
			List<string> list = null;
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			
			// The search stops at the first matching handler, so later handlers with the same key
			// are ignored.
			for (int i = 0; i < handlers.Count; i++)
			{
				if (handlers[i].HasLists && handlers[i].Lists.KeyExistsString(key))
				{
					list = handlers[i].Lists.GetString(key);
					break;
				}
			}

			// The handler list is returned to the pool here and is not used afterwards; the string
			// list itself was read before this point.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			// A missing list means the file is neither created nor touched.
			if (list != null)
			{
				// StreamWriter with only a path creates the file or overwrites its contents, so
				// earlier content is replaced rather than appended to.
				using (StreamWriter sw = new StreamWriter(path.GetValue(schematic)))
				{
					// WriteLine adds a line terminator after every entry, including the last. An
					// empty list yields an empty file.
					for (int i = 0; i < list.Count; i++) { sw.WriteLine(list[i]); }
						
					sw.Flush();
					sw.Close();
				}
			}

			schematic.NodeFinished(next);

			return;
		}

		public override string GetNodeDetails()
		{
			return path.ToString() + ": " + variable.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}
