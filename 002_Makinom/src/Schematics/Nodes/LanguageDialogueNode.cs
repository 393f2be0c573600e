/*
 * Wraps a language selection dialogue as a schematic node. Its "Cancel" link exists only while the
 * dialogue allows cancelling, next to the "Next" link that is always there, and both running the
 * node and stopping the schematic go straight to the dialogue.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Language Dialogue", "Displays a language selection dialogue and changes the game's language to the selected language.\nThe schematic continues when the dialogue is accepted with the accept key (or canceled).", ""), NodeInfo("UI/Dialogue", "Game/Game")]
	public class LanguageDialogueNode : BaseSchematicNode
	{
		public LanguageChoice dialogue = new LanguageChoice();
			
		public override void Execute (Schematic schematic)
		{
			// No NodeFinished call here: the dialogue gets the "Next" index, and continuing is
			// left to it.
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
				// This is reached only while cancelling is allowed, so a link set while cancelling
				// is off is dropped.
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
