/*
 * Schematic nodes for the numbered auto save slots and the temporary retry save: saving, loading,
 * deleting, checking existence, continuing, and choosing or testing the current auto save slot.
 * Auto save files are addressed as AUTOSAVE_INDEX minus a slot number, so every node that touches
 * them uses the same subtraction with the game's current AutoSaveSlot. Loading nodes finish with
 * the node count, which ends the schematic, and check nodes route to the success or failure slot.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Auto Save", "Saves the game to the AUTO save slot or creates a temporary retry save game.", "")]
	[NodeInfo("Game/Save Game")]
	public class AutoSaveNode: BaseSchematicNode
	{
		[EditorHelp("Save To Retry", "Creates a temporary retry save game.\nThe retry save game will be lost when loading it or quitting the game.\n"
					+ "If disabled, the game will use the AUTO save slot to create a permanent save game.",
					"")]
		public bool retry = false;
		
		[EditorHelp("Show Message", "Show the auto save message defined in the save game menu settings.", "")]
		public bool showMessage = true;
		
		public override void Execute (Schematic schematic)
		{
			if (retry)
			{
				// The retry save uses its own fixed index, separate from both the regular save
				// slots and the auto save slots.
				Maki.SaveGame.Save (SaveGameHandler.RETRY_INDEX);
			}
			else
			{
				// Auto save slots count down from AUTOSAVE_INDEX: slot 0 uses AUTOSAVE_INDEX
				// itself, and slot 2 uses AUTOSAVE_INDEX - 2.
				Maki.SaveGame.Save(SaveGameHandler.AUTOSAVE_INDEX - Maki.Game.AutoSaveSlot);
			}
			
			// The message is shown after the save call returns, and the node continues either way.
			if (showMessage)
			{
				Maki.SaveGameMenu.ShowAutoSaveMessage();
			}
			schematic.NodeFinished (next);
		}
		
		public override string GetNodeDetails ()
		{
			return retry ? "Retry" : "AUTO";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Auto Save Slot Dialogue", "Displays a dialogue to select the auto save slot.", "")]
	[NodeInfo("Game/Save Game", "UI/Dialogue")]
	public class AutoSaveSlotDialogueNode: BaseSchematicNode
	{
		public AutoSaveSlotChoice dialogue = new AutoSaveSlotChoice();
		
		public override void Execute (Schematic schematic)
		{
			// Unlike the other nodes, Execute does not call NodeFinished here; it hands the
			// schematic and the next index to the dialogue.
			dialogue.Show(schematic, next);
		}
		
		public override string GetNodeDetails ()
		{
			return dialogue.message[0];
		}
		
		public override string GetNextName (int index)
		{
			// Slot 0 is always 'Next'. Slot 1 exists only while the dialogue allows cancelling,
			// and any other index gets an empty name.
			if (index == 0)
			{
				return "Next";
			}
			else if (index == 1 && dialogue.allowCancel)
			{
				return "Cancel";
			}
			
			return "";
		}
		
		public override int GetNextCount ()
		{
			return dialogue.allowCancel ? 2 : 1;
		}

		public override int GetNext (int index)
		{
			if (index == 0)
			{
				return next;
			}
			else if (index == 1 && dialogue.allowCancel)
			{
				// The cancel target is stored on the dialogue rather than on the node, and it is
				// not cleared when allowCancel is turned off; it is just no longer returned.
				return dialogue.cancelNext;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Slot 1 is ignored while cancelling is off, so no link is stored for a slot the editor
		/// does not show.
		/// </summary>
		public override void SetNext (int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1 && dialogue.allowCancel)
			{
				dialogue.cancelNext = next;
			}
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Auto Load", "Loads the game from the AUTO save game file or a temporary retry save game.\n"
				+ "The schematic ends after this step.",
				"")]
	[NodeInfo("Game/Save Game")]
	public class AutoLoadNode: BaseSchematicNode
	{
		[EditorHelp("Load From Retry", "Loads a temporary retry save game.\nIf no retry save game is available, the last AUTO save game is used.", "")]
		public bool retry = false;
		
		public override void Execute (Schematic schematic)
		{
			// A missing retry save falls back to the current auto save slot, so retry=true with no
			// retry save loads the same file as retry=false.
			if (retry && Maki.SaveGame.RetryAvailable())
			{
				Maki.SaveGame.Load (SaveGameHandler.RETRY_INDEX);
			}
			else
			{
				Maki.SaveGame.Load (SaveGameHandler.AUTOSAVE_INDEX - Maki.Game.AutoSaveSlot);
			}
			// The node count is past the last node index, so passing it ends the schematic after
			// the load.
			schematic.NodeFinished (schematic.node.Length);
		}
		
		/// <summary>
		/// There are no output slots, because the node always ends the schematic and the editor has
		/// nothing to link.
		/// </summary>
		public override int GetNextCount ()
		{
			return 0;
		}

		public override int GetNext (int index)
		{
			return -1;
		}
		
		public override string GetNodeDetails ()
		{
			return (retry ? "Retry" : "AUTO") + ": Ends the schematic";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("Save Game Exists", "Checks if a defined save game exists.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game/Save Game", "Check/Game")]
	public class SaveGameExistsNode: BaseSchematicCheckNode
	{
		[EditorHelp("Save Game Index", "The index of the save game.", "")]
		public SchematicFloat index = new SchematicFloat();
		
		[EditorHelp("Is Auto Save", "Check an auto save game instead of a regular save game.", "")]
		public bool isAutoSave = false;
		
		public override void Execute (Schematic schematic)
		{
			// The float index is truncated toward zero, e.g. 2.7 checks slot 2, and -0.5 becomes 0
			// and checks slot 0.
			if (Check((int) index.GetValue(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool Check(int saveIndex)
		{
			// Negative indexes and indexes at or above the configured slot count fail without
			// asking for the file; e.g. with 3 slots, only 0 to 2 are looked up.
			if (saveIndex >= 0)
			{
				if (isAutoSave)
				{
					// An auto save index is a slot number, and it is mapped to its file by
					// subtracting it from AUTOSAVE_INDEX, as in the other auto save nodes.
					return saveIndex < Maki.SaveGameMenu.autoSaveSlots && Maki.SaveGame.FileExists(SaveGameHandler.AUTOSAVE_INDEX - saveIndex);
				}
				else
				{
					return saveIndex < Maki.SaveGameMenu.saveSlots && Maki.SaveGame.FileExists(saveIndex);
				}
			}
			
			return false;
		}

		public override string GetNodeDetails ()
		{
			return index + (isAutoSave ? " (AUTO)" : "");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Can Continue", "Checks if the continue save game is available.\n"
				+ "The continue save game is either the retry save game or the last saved game.\n"
				+ "If the check is valid, 'Success' will be executed, otherwise 'Failed'.",
				"")]
	[NodeInfo("Game/Save Game", "Check/Game")]
	public class CanContinueNode: BaseSchematicCheckNode
	{
		public override void Execute (Schematic schematic)
		{
			if (Maki.SaveGame.HasContinue())
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Continue", "Loads the continue save game.\n"
				+ "The continue save game is either the retry save game or the last saved game.\n"
				+ "The schematic will end if the continue save game has been loaded, otherwise, the schematic will continue with the 'Next' slot.",
				"")]
	[NodeInfo("Game/Save Game")]
	public class ContinueNode: BaseSchematicNode
	{
		public override void Execute (Schematic schematic)
		{
			// Continue runs only after HasContinue succeeds; with no continue save, the node goes
			// on through its single 'No Continue' slot.
			if (Maki.SaveGame.HasContinue())
			{
				Maki.SaveGame.Continue();
				schematic.NodeFinished (schematic.node.Length);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return "Schematic ends on success.";
		}
		
		public override string GetNextName (int index)
		{
			// Every index gets this name, since the node has only one next slot, and that slot is
			// used when nothing could be continued.
			return "No Continue";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Delete Auto Save", "Deletes the AUTO save slot's save game or the temporary retry save game.", "")]
	[NodeInfo("Game/Save Game")]
	public class DeleteAutoSaveNode: BaseSchematicNode
	{
		[EditorHelp("Delete Retry", "Deletes the temporary retry save game.", "")]
		public bool retry = false;
		
		public override void Execute (Schematic schematic)
		{
			if (retry)
			{
				// Deletes the same file that AutoSaveNode writes for the matching retry setting.
				Maki.SaveGame.DeleteFile(SaveGameHandler.RETRY_INDEX);
			}
			else
			{
				Maki.SaveGame.DeleteFile(SaveGameHandler.AUTOSAVE_INDEX - Maki.Game.AutoSaveSlot);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return retry ? "Retry" : "AUTO";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("Check Auto Save Slot", "Checks the currently used auto save slot's index/number.\n"
						+ "If the check is valid, 'Success' will be executed, otherwise 'Failed'.",
						"")]
	[NodeInfo("Game/Save Game", "Check/Game")]
	public class CheckAutoSaveSlotNode: BaseSchematicCheckNode
	{
		[EditorHelp("Check Type", "Checks if the currently used auto save slot is equal, not equal, less or greater than a defined value.\n"
					+ "Range inclusive checks if the slot is between two defined values, including the values.\n"
					+ "Range exclusive checks if the slot is between two defined values, excluding the values.\n"
					+ "Approximately checks if the slot is similar to the defined value.",
					"")]
		public SchematicValueCheck check = new SchematicValueCheck();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// After the base load, the value check is given the same data together with the keys
			// for its check type and its two compare values.
			check.UpgradeSchematicFloat(data, "check", "checkValue", "checkValue2");
		}
		
		public override void Execute (Schematic schematic)
		{
			// The current slot number is compared, e.g. 'less than 2' passes for slots 0 and 1.
			if (check.Check(Maki.Game.AutoSaveSlot, schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return check.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
}
