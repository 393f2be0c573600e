/*
 * Pauses or resumes how notifications are shown, either for all of them through one global flag or
 * for a single notification key. The node then continues at once with the next node.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Pause Notifications", "Pauses or resumes displaying notifications.\nPaused notifications will not be displayed and their visible time doesn't progress.", ""), NodeInfo("UI/Dialogue")]
	public class PauseNotificationsNode : BaseSchematicNode
	{
		[EditorHelp("Pause/Resume", "If enabled, notifications will be paused.\nIf disabled, notifications will be resumed.", "")]
		public bool pause = false;
		[EditorHelp("All Notifications", "All notifications will be paused/resumed.\nIf disabled, only notifications of a defined notification key will be paused/resumed.", "")]
		public bool all = true;
		[EditorHelp("Notification Key", "Separate notifications by using different keys.", ""), EditorLayout("all", false, endCheckGroup=true, autoInit=true)]
		public SchematicString notificationKey;

		public override void Execute (Schematic schematic)
		{
			if(all)
			{
				// Only the global flag is written in this branch, and the key setting is ignored.
				Maki.GUI.NotificationsPaused = pause;
			}
			else
			{
				// The key is resolved from the schematic each time the node runs.
				Maki.GUI.PauseNotifications(notificationKey.GetValue(schematic), pause);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// For example, "all" with pause on gives "All: Pause", while a key with pause off
			// gives the key text followed by ": Resume".
			return (all ? "All" : notificationKey.ToString()) + (pause ? ": Pause" : ": Resume");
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
