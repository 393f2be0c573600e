/*
 * Sets whether new notifications can be added by writing the global blocked flag, then continues
 * at once with the next node.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Block Notifications", "Blocks or unblocks adding new notifications.", ""), NodeInfo("UI/Dialogue")]
	public class BlockNotificationsNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, adding new notifications will be blocked.\nIf disabled, new notifications can be added.", "")]
		public bool block = false;

		public override void Execute (Schematic schematic)
		{
			Maki.GUI.NotificationsBlocked = block;
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// "Block" when the flag will be set, "Unblock" otherwise.
			return block ? "Block" : "Unblock";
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
