/*
 * Tests whether a timer on a float variable is running. Execute reads the key once and asks each
 * handler of the configured variable in turn. It finishes through next as soon as any handler
 * reports a running timer, and through nextFail otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Is Timer Running", "Checks if a timer on a float variable is running.\nIf the timer is running, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Value/Timer", "Check/Value")]
    public class IsTimerRunningNode : BaseSchematicCheckNode
    {
        [EditorInfo(titleLabel = "Variable Settings", label = "Define the float variable that is used for the timer.")]
        public SchematicVariable variable = new SchematicVariable();

        public IsTimerRunningNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            bool running = false;
            string key = variable.key.GetValue(schematic);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // One running handler is enough, so the loop breaks early. An empty handler list
            // leaves running false and leads to nextFail.
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].IsTimerRunning(key))
                {
                    running = true;
                    break;
                }
            }
            // The list is passed to the pooling list after the loop and is not used again.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            if (running)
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
