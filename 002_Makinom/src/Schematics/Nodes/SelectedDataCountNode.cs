/*
 * Counts the entries stored under one key across all handlers picked by selectedData, then routes
 * to next or nextFail depending on check.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Gets the count of selected data and compares it with a defined value.
    /// </summary>
    [NodeInfo("Value/Selected Data")]
    [EditorHelp("Selected Data Count", "Checks how many data is stored in a selected data list.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class SelectedDataCountNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Settings for which data will be used.
        /// </summary>
        public SchematicSelectedData selectedData = new SchematicSelectedData();

        /// <summary>
        /// How to check the count of stored data.
        /// </summary>
        [EditorHelp(
            "Check Type",
@"Checks if the count is equal, not equal, less or greater than the defined value.
Range inclusive checks if the count is between two defined values, including the values.
Range exclusive checks if the count is between two defined values, excluding the values.
Approximately checks if the count is similar to the defined value.", ""
        )]
        [EditorInfo(
            separator = true,
            titleLabel = "Check Settings"
        )]
        public SchematicValueCheck check = new SchematicValueCheck();


        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Runs after base.SetData, handing check the stored "check", "value" and "value2"
            // entries to turn into its schematic float values.
            check.UpgradeSchematicFloat(data, "check", "value", "value2");
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            // The key is read once and applied to every handler, and the counts from all handlers
            // are summed; e.g. handlers holding 2 and 3 entries give 5. Null handlers add nothing,
            // and no handlers give a count of 0.
            int count = 0;
            string key = selectedData.key.GetValue(schematic);
            var handlers = selectedData.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i += 1)
            {
                if (handlers[i] != null)
                {
                    count += handlers[i].GetCount(key);
                }
            }
            // The handler list goes to Maki.Pooling only after the loop, because nothing reads it
            // afterwards.
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);

            if (check.Check(count, schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return selectedData + " " + check;
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }

}
