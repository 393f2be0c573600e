/*
 * Branches on the global notifications-blocked flag: the next link runs when the flag is set, the
 * fail link when it is not.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Are Notifications Blocked", "Checks if adding new notifications is blocked.\nIf notifications are blocked, 'Blocked' will be executed next, otherwise 'Unblocked'.", ""), NodeInfo("UI/Dialogue")]
	public class AreNotificationsBlockedNode : BaseSchematicCheckNode
	{
		public override void Execute (Schematic schematic)
		{
			if(Maki.GUI.NotificationsBlocked)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Index 0 names the next link and index 1 the fail link, matching the two branches in
		/// Execute.
		/// </summary>
		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Blocked";
			}
			else if(index == 1)
			{
				return "Unblocked";
			}
			return "";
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
