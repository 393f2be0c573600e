/*
 * Opens the save, load or save point menu and waits for its callback before the schematic moves
 * on. The running schematic is kept in a field between Execute and the callback, which finishes
 * the node and then clears the field.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Save Game Menu", "Calls the save, load or save point menu.\nThe schematic continues after the menu is closed, unless a save game has been loaded.", "")]
	[NodeInfo("Game/Save Game")]
	public class SaveGameMenuNode: BaseSchematicNode
	{
		private Schematic schematic;
		
		[EditorHelp("Menu Type", "Select which save game menu will be called:\n"
					+ "- Save: The save menu will be called.\n"
					+ "- Load: The load menu will be called (the schematic will end if a game was loaded).\n"
					+ "- Save Point: The save point menu will be called (the schematic will end if a game was loaded).",
					"")]
		public SaveMenuType type = SaveMenuType.Save;
		
		public override void Execute (Schematic schematic)
		{
			this.schematic = schematic;
			
			if (type == SaveMenuType.Save)
			{
				Maki.SaveGameMenu.saveMenu.Show (null, SaveMenuFinished, schematic.InputID);
			}
			else if (SaveMenuType.Load == type)
			{
				Maki.SaveGameMenu.loadMenu.Show (null, LoadMenuFinished, schematic.InputID);
			}
			else if (SaveMenuType.SavePoint == type)
			{
				// Unlike the other two menus, the save point menu is given the schematic itself,
				// and the schematic's next node is set before it opens.
				schematic.SetNextNode (next);
				Maki.SaveGameMenu.savePoint.Show (schematic, null, SavePointLoaded, schematic.InputID);
			}
		}
		
		public void SaveMenuFinished(bool success)
		{
			// Saving always continues with next, whether or not the save succeeded.
			schematic.NodeFinished (next);
			schematic = null;
		}
		
		public void LoadMenuFinished(bool success)
		{
			if (success)
			{
				// Finishing with the node count, an index past the last node, ends the schematic
				// after a successful load; otherwise it continues with next.
				schematic.NodeFinished (schematic.node.Length);
			}
			else
			{
				schematic.NodeFinished (next);
			}
			schematic = null;
		}
		
		public void SavePointLoaded(bool success)
		{
			if (success)
			{
				schematic.NodeFinished (schematic.node.Length);
			}
			else
			{
				schematic.NodeFinished (next);
			}
			schematic = null;
		}
		
		public override string GetNodeDetails ()
		{
			return type.ToString();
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
