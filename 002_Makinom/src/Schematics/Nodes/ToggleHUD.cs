/*
 * Two schematic nodes that change whether HUDs are shown. One calls Use on each configured toggle
 * entry, and the other sets the Blocked flag on one HUD or on every HUD. Both act at once and then
 * continue with their single next slot.
 */
using UnityEngine;
using System.Text;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Toggle HUD", "Toggles a list of defined HUDs on or off.\nIf a HUD is toggled off, it wont be displayed.\nA HUD can also be toggled using input keys, if set up in the HUD's settings.", "")]
	[NodeInfo("UI/HUD")]
	public class ToggleHUDNode: BaseSchematicNode
	{
		[EditorHelp("HUD", "Select the HUD that will be toggled on or off.", "")]
		[EditorArray(true, "Add HUD", "Adds a HUD that will be toggled.", "",
					 "Remove", "Removes this HUD.", "", removeType=DataType.HUD, removeCheckField="hudID")]
		public HUDToggle[] hudToggle = new HUDToggle[0];
		
		public override void Execute (Schematic schematic)
		{
			// Toggles run in array order; an empty array does nothing and the node simply
			// continues.
			for (int i = 0; i < hudToggle.Length; i++)
			{
				hudToggle[i].Use();
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			StringBuilder b = new StringBuilder();
			// Joins each toggle's text with commas, e.g. three entries give "A, B, C" with no
			// trailing separator.
			for (int i = 0; i < hudToggle.Length; i++)
			{
				if (i > 0)
				{
					b.Append(", ");
				}
				b.Append(hudToggle[i]);
			}
			return b.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
	
	[EditorHelp("Block HUD", "Blocks or unblocks a HUD.\nA blocked HUD wont be displayed.", "")]
	[NodeInfo("UI/HUD")]
	public class BlockHUDNode: BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, the HUD will be blocked.\nIf disabled, the HUD will be unblocked.", "")]
		public bool block = false;
		
		[EditorHelp("All HUDs", "Block or unblock all HUDs.\nIf disabled, only a selected HUD will be blocked or unblocked.", "")]
		public bool all = false;
		
		[EditorHelp("HUD", "Select the HUD that will be blocked or unblocked.", "")]
		[EditorInfo(DataType.HUD)]
		[EditorLayout("all", false, endCheckGroup=true)]
		public int id = 0;
		
		public override void Execute (Schematic schematic)
		{
			if (all)
			{
				// Walks every HUD by index from 0 to Count - 1 and gives each the same Blocked
				// value.
				for (int i = 0; i < Maki.HUDs.Count; i++)
				{
					Maki.HUDs.Get(i).Blocked = block;
				}
			}
			else
			{
				// Only the HUD selected by id changes; the id field is shown in the editor only
				// while 'All HUDs' is off.
				Maki.HUDs.Get(id).Blocked = block;
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return (block ? "Block " : "Unblock ") + (all ? "All HUDs" : Maki.HUDs.GetName(id));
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
