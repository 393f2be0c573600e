/*
 * Schematic check node that branches on whether a HUD is currently called, going on to next if it
 * is and to nextFail otherwise.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is HUD Called", "Checks if a HUD is called (displayed) or not.\nIf the HUD is called, 'Success'is executed, otherwise 'Failed'.")]
	[NodeInfo ("UI/HUD", "Check/UI")]
	public class IsHUDCalledNode : BaseSchematicCheckNode
	{
		[EditorHelp("HUD", "Select the HUD that will be checked.")]
		[EditorInfo ((DataType)DataType.HUD)]
		public int hudID = 0;
		
		public override void Execute (Schematic schematic)
		{
			if(Maki.GUI.IsHUDCalled(hudID))
			{
				schematic.NodeFinished (next); //Success
			}
			else
			{
				schematic.NodeFinished (nextFail);
			}
		}

		//Details
		public override string GetNodeDetails ()
		{
			// The details show only the HUD's name, since the HUD is the node's only setting.
			return Maki.HUDs.GetName(hudID);
		}

		public override Color EditorColor
		{
			get {
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
}
