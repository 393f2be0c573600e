/*
 * Narrows the game objects stored under a key in each selected data handler to those that pass
 * filter, and writes the result back over that key. Execute reads the key once and runs Filter for
 * each non-null handler. Filter gathers the game objects, optionally only directly stored ones,
 * drops null or failing entries and replaces the key's content with ListChangeType.Set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Removes game objects from selected data.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Game Object/Game Object" })]
    [EditorHelp("Filter Selected Game Objects", "Filters game objects stored in selected data and only keeps game objects matching the defined conditions.\nOther data (e.g. components or variable handlers) will be removed.", "")]
    public class FilterSelectedGameObjectsNode : BaseSchematicNode
    {
        /// <summary>
        /// Determines where the data will be used from.
        /// </summary>
        public SchematicSelectedData selectedData = new SchematicSelectedData();

        /// <summary>
        /// If true, only stored game objects will be used, e.g. game objects of components will be removed.
        /// </summary>
        [EditorHelp(
            "Only Game Objects",
            "Only use actual stored game objects, e.g. game objects of stored components will not be used.", ""
        )]
        public bool onlyGameObjects = false;

        // Conditions every kept game object must meet; with no filter set, every non-empty list is
        // written back as gathered.
        [EditorInfo(
            separator = true
        )]
        public GameObjectFilter filter = new GameObjectFilter();

        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            //Converts the old data interface to new data interface:
            if (data.Contains<bool>("globalObjects"))
            {
                bool globalObjects = false;
                data.Get("globalObjects", ref globalObjects);
                // A stored "globalObjects" flag maps to the Global or Local origin, and the
                // "objectKey" file supplies the key.
                selectedData.origin = (globalObjects ? SelectedDataOrigin.Global : SelectedDataOrigin.Local);

                selectedData.key.SetData(data.GetFile("objectKey"));
            }
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            string key = selectedData.key.GetValue(schematic);
            var handlers = selectedData.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i += 1)
            {
                if (handlers[i] != null)
                {
                    Filter(key, handlers[i], schematic);
                }
            }
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            schematic.NodeFinished(next);
        }

        private void Filter(string tmpKey, SelectedDataHandler dataHandler, Schematic schematic)
        {
            // With onlyGameObjects, the game objects of stored components are not included.
            List<GameObject> objects = (onlyGameObjects ? dataHandler.GetOnlyGameObjects(tmpKey) : dataHandler.GetGameObjects(tmpKey));
            // An empty list is not written back, so a key with no game objects keeps whatever else
            // it holds.
            if (objects.Count != 0)
            {
                if (filter.HasFilter)
                {
                    for (int i = 0; i < objects.Count; i += 1)
                    {
                        if (objects[i] == null || !filter.Check(objects[i], schematic))
                        {
                            // i-- makes the loop look at slot i again, where the next object has
                            // moved after the removal.
                            objects.RemoveAt(i--);
                        }
                    }
                }
                // Set replaces the content of the key, so anything not in objects is no longer
                // stored under it.
                dataHandler.Change(tmpKey, objects, ListChangeType.Set);
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return selectedData + "";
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
