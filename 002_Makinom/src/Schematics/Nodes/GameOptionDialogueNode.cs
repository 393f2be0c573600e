/*
 * Wraps a game option dialogue as a schematic node with one or two outgoing links: "Next" always,
 * and "Cancel" only while the dialogue allows cancelling. Running the node is handed to the
 * dialogue together with the "Next" index, and a stopped schematic is passed on to the dialogue as
 * well.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Game Option Dialogue", "Displays a dialogue to change game options or input string, bool and float values and store them in variables.\nThe schematic continues when the dialogue is accepted with the accept key (or canceled).", ""), NodeInfo("UI/Dialogue")]
	public class GameOptionDialogueNode : BaseSchematicNode
	{
		public GameOptionChoice dialogue = new GameOptionChoice();
			
		public override void Execute (Schematic schematic)
		{
			// NodeFinished is not called here, so moving on is left to the dialogue, which
			// receives the "Next" index.
			dialogue.Show(schematic, next);
		}

		public override void SchematicStopped (Schematic schematic)
		{
			dialogue.SchematicStopped();
		}

		public override string GetNodeDetails()
		{
			return dialogue.ToString();
		}

		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Next";
			}
			else if(index == 1 && dialogue.allowCancel)
			{
				return "Cancel";
			}
			return "";
		}

		public override int GetNextCount()
		{
			// With cancelling off, index 1 reads as -1 and SetNext ignores it, but a cancelNext
			// stored earlier is kept.
			return dialogue.allowCancel ? 2 : 1;
		}

		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return next;
			}
			else if(index == 1 && dialogue.allowCancel)
			{
				return dialogue.cancelNext;
			}
			return -1;
		}

		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else if(index == 1 && dialogue.allowCancel)
			{
				dialogue.cancelNext = next;
			}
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
