/*
 * Stops the timer on a float variable for every handler that the variable setting resolves to,
 * then always continues through next. The key is read once and shared by all handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Timer", "Stops a timer on a float variable.", "")]
    [NodeInfo("Value/Timer")]
    public class StopTimerNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings", label = "Define the float variable that is used for the timer.")]
        public SchematicVariable variable = new SchematicVariable();

        public StopTimerNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // With an empty handler list nothing is stopped, but the node still finishes. The list
            // is passed to the pooling list once the loop is done.
            for (int i = 0; i < handlers.Count; i++)
            {
                handlers[i].StopTimer(key);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
