/*
 * Pauses or resumes the timer on a float variable for every handler that the variable setting
 * resolves to, then always continues through next. The pause flag is handed to PauseTimer as it
 * is, so false resumes the timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Pause Timer", "Pauses or unpauses a timer on a float variable.", "")]
    [NodeInfo("Value/Timer")]
    public class PauseTimerNode : BaseSchematicNode
    {
        [EditorHelp("Pause/Unpause", "If enabled, the timer will be paused.\nIf disabled, the timer will be unpaused and continue to run with its initial start timer settings.", "")]
        public bool pause = false;

        [EditorInfo(separator = true, titleLabel = "Variable Settings", label = "Define the float variable that is used for the timer.")]
        public SchematicVariable variable = new SchematicVariable();

        public PauseTimerNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // The key is read once and shared by all handlers. With an empty handler list nothing
            // changes, but the node still finishes through next.
            for (int i = 0; i < handlers.Count; i++)
            {
                handlers[i].PauseTimer(key, pause);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the variable followed by ": Pause" when pause is true and ": Unpause"
            // otherwise.
            return variable.ToString() + ": " + (pause ? "Pause" : "Unpause");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
