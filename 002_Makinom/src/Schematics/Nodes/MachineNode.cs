/*
 * Four schematic nodes that act on the running schematic rather than on scene objects. They
 * restart it, branch on whether it is stopping, branch on its start conditions, and search for
 * actor objects again. Each hands the work to a single Schematic method. The two check nodes route
 * to next or nextFail, the actor search continues with next, and the restart node hands control to
 * the restart instead of to a following node.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Restart schematic node.
    /// </summary>
    [EditorHelpAttribute("Restart Schematic", 
                         "Restarts the schematic from the first node in the next update tick.", 
                       "")]
    [NodeInfo("Machine")]
    public class RestartSchematicNode : BaseSchematicNode
    {
        /// <summary>
        /// Clear local variables?
        /// </summary>
        [EditorHelpAttribute("Clear Local Variables",
                             "All local variables will be cleared/removed.",
                             "")]
        public bool clearVariables = false;

        /// <summary>
        /// Clear selected data?
        /// </summary>
        [EditorHelpAttribute("Clear Selected Data",
                             "All local selected data will be cleared/removed.",
                             "")]
        public bool clearSelectedData = false;
        
        /// <summary>
        /// Check machine conditions?
        /// </summary>        
        [EditorHelpAttribute("Check Conditions",
                             "Check the conditions of the machine component that started the schematic.\n" +
                             "Only used when the schematic was started by a machine component.",
                             "")]
        public bool checkConditions = false;

        /// <summary>
        /// Passes the three flags straight to schematic.Restart and never calls NodeFinished, so
        /// the restart is this node's only continuation.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            //restart the schematic
            schematic.Restart(clearVariables, clearSelectedData, checkConditions);
        }

        /// <summary>
        /// Zero outgoing ports, and GetNext answers -1 for any index, so nothing can be connected
        /// after this node.
        /// </summary>
        public override int GetNextCount() { return 0; }
        public override int GetNext(int index) { return -1; }

        /// <summary>
        /// Fixed editor text; it does not mention which of the three flags are on.
        /// </summary>
        public override string GetNodeDetails()
        {
            return "Restarts the schematic";
        }

        /// <summary>
        /// All four nodes in this file return the machine node color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
    }

    /// <summary>
    /// Is schematic stopped node.
    /// </summary>
    [EditorHelpAttribute("Is Schematic Stopped",
                         "Checks if the schematic has been stopped, e.g. due to the machine object being destroyed.\n" +
                         "If the schematic has been stopped, 'Stopped' is executed, otherwise 'Running'.",
                         "")]
    [NodeInfo(new string[] { "Machine", "Check/Machine" })]
    public class IsSchematicStoppedNode : BaseSchematicCheckNode
    {
        // Every instance starts with the inherited executeOnStop flag turned on.
        public IsSchematicStoppedNode() : base()
        {
            executeOnStop = true;
        }

        // Branches on schematic.Stopping: true goes to next, false to nextFail, which matches the
        // Stopped and Running port names below.
        public override void Execute(Schematic schematic)
        {
            if (schematic.Stopping)
                schematic.NodeFinished(next);
            else
                schematic.NodeFinished(nextFail);
        }

        // Any index other than 0 or 1 gets an empty label.
        public override string GetNextName(int index)
        {
            if (index == 0)
                return "Stopped";
            else if (index == 1)
                return "Running";
            else return "";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
    }

    /// <summary>
    /// Check start conditions node.
    /// </summary>
    [EditorHelpAttribute("Check Start Conditions",
                         "Checks the start conditions (e.g. game state conditions, variable conditions) of the machine that started the schematic.\n" +
                         "If the schematic wasn't started by a machine, the check will be valid." +
                         "If the chekc is valid, 'Success' is executed, otherwise 'Failed'.",
                         "")]
    [NodeInfo(new string[] { "Machine", "Check/Machine" })]
    public class CheckStartConditionsNode : BaseSchematicCheckNode
    {
        // Like the stopped check, each instance starts with executeOnStop on.
        public CheckStartConditionsNode() : base()
        {
            executeOnStop = true;
        }

        // A true result from CheckStartConditions follows next (Success); false follows nextFail
        // (Failed).
        public override void Execute(Schematic schematic)
        {
            if (schematic.CheckStartConditions())
                schematic.NodeFinished(next);
            else
                schematic.NodeFinished(nextFail);
        }

        public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
    }

    /// <summary>
    /// Find actor objects node.
    /// </summary>
    [EditorHelpAttribute("Find Actor Objects",
                         "Searches for actor game objects again.\n" +
                         "Only actors that have 'Find Object' enabled will be searched again.",
                         "")]
    [NodeInfo("Machine")]
    public class FindActorObjectsNode : BaseSchematicNode
    {
        /// <summary>
        /// Calls ReFindActors and finishes at once; nothing here waits for the search or checks its
        /// outcome before continuing with next.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            //start searching
            schematic.ReFindActors();

            //done
            schematic.NodeFinished(next);
        }

        public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
    }
}
