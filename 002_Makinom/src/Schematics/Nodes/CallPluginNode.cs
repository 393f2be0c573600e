/*
 * Calls the plugin chosen by pluginID with the resolved info text, and sends the schematic to
 * 'Success' or 'Failed' depending on the outcome.
 */
using UnityEngine;
using Makinom; 
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Call Plugin", "Calls the 'Call' function of a selected plugin.\nIf the plugin was called successfully, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Function")]
	public class CallPluginNode : BaseSchematicCheckNode
	{
		[EditorHelp("Plugin", "Select the plugin that will be called.")]
		[EditorInfo(DataType.Plugin)]
		public int pluginID = 0;

		[EditorHelp("Call Information", "The information text that will be passed to the plugin's 'Call' function.\nYou can use this text to trigger different things in the plugin.")]
		public SchematicString info = new SchematicString();

		public override void Execute(Schematic schematic)
		{
			var pluginSettings = Maki.Plugins.Get(pluginID);
			// Success needs both a plugin with non-null settings and a true return from its Call.
			// A missing plugin setup and a false return both lead to nextFail.
			if (pluginSettings.settings != null && pluginSettings.settings.Call(info.GetValue(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			// Editor summary: the plugin's name, then the info value.
			return Maki.Plugins.GetName(pluginID) + ": " + info;
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
