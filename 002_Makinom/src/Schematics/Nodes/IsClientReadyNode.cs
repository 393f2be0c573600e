/*
 * Schematic check node that continues at 'Ready' when Maki's tracked client exists, is connected
 * and its connection reports isReady. Otherwise it continues at 'Not Ready'.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Client Ready", "Checks if a UNET client is ready in this application.\nIf the client is ready, 'Ready' will be executed, otherwise 'Not Ready'.")]
	[NodeInfo("Networking/Client", "Check/Networking")]
	public class IsClientReadyNode : BaseSchematicCheckNode
	{
		public IsClientReadyNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			// The short-circuit order matters: connection.isReady is only read once the client is
			// known to exist and be connected.
			if(Maki.Networking.Client != null && Maki.Networking.Client.isConnected && Maki.Networking.Client.connection.isReady)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNextName(int index)
		{
			return index == 0 ? "Ready" : (index == 1 ? "Not Ready" : "");
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
