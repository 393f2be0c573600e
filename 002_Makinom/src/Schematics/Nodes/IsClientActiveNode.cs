/*
 * Schematic check node that continues at 'Active' (next) when UNET's static NetworkClient.active
 * is set, otherwise at 'Inactive' (nextFail).
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Client Active", "Checks if a UNET client is active in this application.\nIf the client is active, 'Active' will be executed, otherwise 'Inactive'.")]
	[NodeInfo("Networking/Client", "Check/Networking")]
	public class IsClientActiveNode : BaseSchematicCheckNode
	{
		public IsClientActiveNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			if(NetworkClient.active)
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
			return index == 0 ? "Active" : (index == 1 ? "Inactive" : "");
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
