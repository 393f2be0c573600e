/*
 * Writes game objects into selected data. The objects from usedObject are optionally filtered and
 * then given to dataChange, while a clear change empties the data without looking for objects.
 * SetData reads change settings stored in either of two layouts into dataChange.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Adds or removes game objects from the selected data list.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Game Object/Game Object" })]
    [EditorHelp("Select Game Objects", "Uses game objects to change selected data.", "")]
    public class SelectGameObjectsNode : BaseSchematicNode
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
        /// Determines which game objects will be used.
        /// </summary>
        [EditorInfo(
            "Game Object Settings", "Define which game objects will be used.", "",
            endFoldout = true
        )]
        [EditorLayout(
            "dataChange.changeType", ListChangeType.Clear,
            elseCheckGroup = true
        )]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Allows filtering game objects.
        /// </summary>
        [EditorInfo(
            "Filter Game Objects", "You can optionally filter the used game objects and exclude defined game objects.", "",
            endFoldout = true
        )]
        [EditorLayout(
            endCheckGroup = true
        )]
        public GameObjectFilter filter = new GameObjectFilter();

        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            //Converts the old data interface to new data interface:
            if (data.Contains<bool>("globalObjects"))
            {
                // When "globalObjects" is present, the change settings sit directly in the node's
                // data; otherwise they are read from a nested "objectChange" file if one exists.
                dataChange.SetData(data);
            }
            else if (data.Contains<DataObject>("objectChange"))
            {
                dataChange.SetData(data.GetFile("objectChange"));
            }
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                List<GameObject> objects = usedObject.GetObjects(schematic);
                
                if (filter.HasFilter)
                {
                    // Removing at i and stepping i back keeps the loop on the element that moved
                    // into slot i. Example: for [A, null, B], the null at 1 is removed, i goes
                    // back to 0 and then on to 1, which now holds B.
                    for (int i = 0; i < objects.Count; i += 1)
                    {
                        // Null entries are dropped only when a filter is set; without a filter,
                        // the list goes to dataChange unchanged.
                        if (objects[i] == null || !filter.Check(objects[i], schematic))
                        {
                            objects.RemoveAt(i--);
                        }
                    }
                }
                dataChange.Change(objects, schematic, true);

                // The list is added to Maki.Pooling.GameObjectLists only after dataChange.Change
                // has used it.
                Maki.Pooling.GameObjectLists.Add(objects);
            }

            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            if (dataChange.IsClear)
            {
                return dataChange + "";
            }
            return dataChange + ": " + usedObject;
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
