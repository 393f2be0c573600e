/*
 * Counts the game objects stored under one key across all selected data handlers and goes to next
 * or nextFail depending on check. One pooled list from Maki.Pooling.GameObjectLists collects the
 * objects of every handler, so the count is a total; e.g. handlers holding 2 and 4 game objects
 * give 6. SetData also reads a stored "globalObjects" flag and "objectKey" file into selectedData,
 * and lets check convert its stored values.
 */
using UnityEngine;
using System;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Gets the count of selected game objects and compares it with a defined value.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Game Object/Game Object", "Check/Game Object" })]
    [EditorHelp("Selected Game Objects Count", "Checks how many game objects are stored in selected data.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class SelectedGameObjectsCountNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Settings for which data will be used.
        /// </summary>
        public SchematicSelectedData selectedData = new SchematicSelectedData();

        /// <summary>
        /// If true, only stored game objects will be used, e.g. game objects of components will not be used.
        /// </summary>
        [EditorHelp(
            "Only Game Objects",
            "Only use actual stored game objects, e.g. game objects of stored components will not be used.", ""
        )]
        public bool onlyGameObjects = false;

        /// <summary>
        /// How to check the count of stored game objects.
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

            //Converts the old data interface to new data interface:
            if (data.Contains<bool>("globalObjects"))
            {
                bool globalObjects = false;
                data.Get("globalObjects", ref globalObjects);
                // true selects the Global origin, false the Local one.
                selectedData.origin = (globalObjects ? SelectedDataOrigin.Global : SelectedDataOrigin.Local);

                selectedData.key.SetData(data.GetFile("objectKey"));
            }

            // Runs on every load, not only when "globalObjects" is present.
            check.UpgradeSchematicFloat(data, "check", "value", "value2");
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            string key = selectedData.key.GetValue(schematic);
            // One list is taken from the pool and filled by each handler through ref, so the
            // objects from all handlers add up in it.
            var objects = Maki.Pooling.GameObjectLists.Get();
            var handlers = selectedData.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i += 1)
            {
                if (handlers[i] != null)
                {
                    if (onlyGameObjects)
                    {
                        // onlyGameObjects leaves out the game objects of stored components.
                        handlers[i].GetOnlyGameObjects(key, ref objects);
                    }
                    else
                    {
                        handlers[i].GetGameObjects(key, ref objects);
                    }
                }
            }
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);

            // objects.Count is read before the list is given back to the pool in either branch; an
            // empty selection counts as 0.
            if (check.Check(objects.Count, schematic))
            {
                Maki.Pooling.GameObjectLists.Add(objects);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(objects);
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
