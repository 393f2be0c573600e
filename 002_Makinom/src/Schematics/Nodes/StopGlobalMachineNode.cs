/*
 * Stops the global machine with the stored ID when that ID indexes an existing global machine,
 * then continues to the next node.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Global Machine", "Stops a global machine.\nThe global machine is only stopped if it's currently running and not using the 'Multi' execution type.", "")]
    [NodeInfo("Machine")]
    public class StopGlobalMachineNode : BaseSchematicNode
    {
        [EditorHelp("Global Machine", "Select the global machine that will be called.", "")]
        [EditorInfo(DataType.GlobalMachineSelector)]
        public int id = 0;

        public override void Execute(Schematic schematic)
        {
            // An ID below zero or at or above the count, for example 5 with three global machines,
            // is skipped silently and the node still finishes.
            if (id >= 0 && id < Maki.GlobalMachines.Count) {
                Maki.GlobalMachines.Get(id).Stop();
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return Maki.GlobalMachines.GetName(id);
        }
        
        public override Color EditorColor {
			get { return Maki.EditorSettings.machineNodeColor; }
		}
    }
}
