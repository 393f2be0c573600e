/*
 * Writes variable handlers into selected data. With a Clear change, the selected data is emptied;
 * otherwise the handlers from the configured origins are handed to dataChange, which decides how
 * they modify the list.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Selects variable handlers from origins and uses them to change selected data.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Value/Variable" })]
    [EditorHelp("Select Variable Handlers", @"Uses variable handlers to change selected data.
A variable handler stores all variables of an origin, e.g. the global variables or object variables of a game object.", "")]
    public class SelectVariableHandlersNode : BaseSchematicNode
    {

        /// <summary>
        /// Determines which data will be changed and has settings for these data.
        /// </summary>
        [EditorInfo(
            "Selected Data Settings", "Define which selected data will be changed.", "",
            endFoldout = true
        )]
        public SchematicSelectedDataChange dataChange = new SchematicSelectedDataChange();

        /// <summary>
        /// Determines from which origins the variable handlers will be used.
        /// </summary>
        [EditorInfo(
            "Variable Handler Settings", "Define which variable handler will be used.", "",
            endFoldout = true
        )]
        [EditorLayout(
            "dataChange.changeType", ListChangeType.Clear,
            elseCheckGroup = true,
            endCheckGroup = true
        )]
        public SchematicVariableOrigin variable = new SchematicVariableOrigin();


        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            // Clear needs no source, so variable.GetHandlers is not called and null is passed; the
            // editor also hides the variable settings in this case.
            if (ListChangeType.Clear == dataChange.changeType)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                var handlers = variable.GetHandlers(schematic);
                dataChange.Change(handlers, schematic, true);
                // The handler list is added to Maki.Pooling.VariableHandlerLists only after
                // dataChange.Change has used it.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // A clear change is summarised without the variable origin, since none is used.
            if(dataChange.IsClear)
            {
                return dataChange + "";
            }

            return dataChange + ": " + variable;
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }
}
