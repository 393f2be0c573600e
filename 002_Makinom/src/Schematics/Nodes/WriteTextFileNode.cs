/*
 * Writes a single string value into a file at a resolved path and then continues to the next node.
 */
using System.IO;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Write TextFileNode
	/// </summary>
	[EditorHelp("Write Text File", "Writes into a text file.", "")]
	[NodeInfo("Value/Text File")]
	public class WriteTextFileNode : BaseSchematicNode
	{
		[EditorHelp("Path", "Define the path to the file that will be used.\nThe file will be created if it doesn't exist.", "")]
		public SchematicString path = new SchematicString();

		[EditorHelp("Value", "The value that will be written into the text file.", "")]
		[EditorInfo(separator = true)]
		public SchematicString value = new SchematicString();

		public override void Execute(Schematic schematic)
		{
			// This StreamWriter constructor creates the file or overwrites it, so each run
			// replaces the whole content.
			using (StreamWriter sw = new StreamWriter(path.GetValue(schematic)))
            {
				// Write adds no line terminator, so the file holds exactly the resolved value.
				sw.Write(value.GetValue(schematic));
				sw.Flush();
				sw.Close();
            }

			schematic.NodeFinished(next);

			return;
		}

		public override string GetNodeDetails()
		{
			return path.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}
