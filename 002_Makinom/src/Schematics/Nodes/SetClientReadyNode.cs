/*
 * Schematic node that changes client readiness. Ready goes through Maki.Networking.ReadyClient.
 * Not ready is either sent as a SetClientNotReadyNetMsg carrying the all flag, by a client that
 * can send, or applied with NetworkServer.SetAllClientsNotReady on a running server. The schematic
 * continues at next right away in every case.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Set Client Ready", "Sets a UNET client to be ready or not ready.\nThe client must be started/connected.")]
	[NodeInfo("Networking/Client")]
	public class SetClientReadyNode : BaseSchematicNode
	{
		[EditorHelp("Ready", "If enabled, the client will be set ready.\nIf disabled, the client (or all clients) will be set not ready.")]
		public bool isReady = true;
		
		[EditorHelp("All Clients", "Set all clients to be not ready.\nWhen used on the server (without a local client), all clients will be set not ready automatically.")]
		[EditorLayout("isReady", false, endCheckGroup=true)]
		public bool all = false;
		
		public SetClientReadyNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			if(isReady)
			{
				Maki.Networking.ReadyClient();
			}
			else if(Maki.Networking.CanClientSend)
			{
				Maki.Networking.Client.Send(NetMsgType.SetClientNotReady, new SetClientNotReadyNetMsg(all));
			}
			else if(NetworkServer.active)
			{
				NetworkServer.SetAllClientsNotReady();
			}		
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return isReady ? "Ready" : (all ? "Not Ready (All)" : "Not Ready");
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
