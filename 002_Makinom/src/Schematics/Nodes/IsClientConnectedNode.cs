/*
 * Schematic check node that continues at 'Connected' only when Maki's tracked client exists and
 * reports isConnected. Otherwise it continues at 'Not Connected'.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Client Connected", "Checks if a UNET client is connected in this application.\nIf the client is connected, 'Connected' will be executed, otherwise 'Not Connected'.")]
	[NodeInfo("Networking/Client", "Check/Networking")]
	public class IsClientConnectedNode : BaseSchematicCheckNode
	{
		public IsClientConnectedNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			// The null test runs first, so a node reached before any client was started takes the
			// failed branch.
			if(Maki.Networking.Client != null && Maki.Networking.Client.isConnected)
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
			// Output 0 maps to next and output 1 to nextFail. Any other index gets an empty label.
			return index == 0 ? "Connected" : (index == 1 ? "Not Connected" : "");
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
