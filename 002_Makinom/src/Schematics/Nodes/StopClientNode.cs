/*
 * Schematic node that stops the client through Maki.Networking.StopClient and continues at next
 * immediately. It has no settings and does not wait.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Stop Client", "Stops a UNET client.")]
	[NodeInfo("Networking/Client")]
	public class StopClientNode : BaseSchematicNode
	{	
		public StopClientNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			Maki.Networking.StopClient();
			schematic.NodeFinished(next);
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
