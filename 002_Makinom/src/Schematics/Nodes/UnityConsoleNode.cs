/*
 * Writes a text to the Unity console after replacing its placeholders, then continues at once with
 * the next node.
 */
using System;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Unity Console", "Prints a text to the Unity console using 'Debug.Log()'.", ""), NodeInfo("UI/Dialogue", "Base")]
	public class UnityConsoleNode : BaseSchematicNode
	{
		public SchematicVariableOrigin variable = new SchematicVariableOrigin();
		[EditorInfo(titleLabel="Console Output", isTextArea=true, textAreaType=EditorAttribute.TextAreaType.TextInput, separator=true), EditorHelp("Text", "The text that will be printed to the Unity console.", "")]
		public string text = "";
		
		public override void Execute (Schematic schematic)
		{
			// Actor placeholders are replaced first, using the schematic and -1, then the
			// remaining specials are replaced using the first variable handler of the chosen
			// origin.
			UnityEngine.Debug.Log(TextHelper.ReplaceSpecials(TextHelper.ReplaceActorSpecials(text, schematic, -1), variable.GetFirstHandler(schematic)));
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return text;
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
}
