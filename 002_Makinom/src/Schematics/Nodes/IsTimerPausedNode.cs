/*
 * Tests a timer on a float variable and branches on it. Execute reads the key once and asks each
 * handler of the configured variable whether the timer under that key is paused. It finishes
 * through next if any handler says yes, and through nextFail otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Is Timer Paused", "Checks if a timer on a float variable is paused.\nIf the timer is paused, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Value/Timer", "Check/Value")]
    public class IsTimerPausedNode : BaseSchematicCheckNode
    {
        [EditorInfo(titleLabel = "Variable Settings", label = "Define the float variable that is used for the timer.")]
        public SchematicVariable variable = new SchematicVariable();

        public IsTimerPausedNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            bool paused = false;
            string key = variable.key.GetValue(schematic);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // The loop stops at the first paused handler. If no handlers are returned, paused
            // stays false and the node takes nextFail.
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].IsTimerPaused(key))
                {
                    paused = true;
                    break;
                }
            }
            // The list is passed to the pooling list only after the loop has finished reading it.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            if (paused)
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
            return variable.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
