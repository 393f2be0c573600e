/*
 * Selects the single game object nearest to a position. The candidates from usedObject go to
 * TransformHelper.GetNearest together with the axis and radius options, and the result, if any, is
 * given to dataChange. A clear change empties the selected data without searching.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Selects a game object based on the distance to a position.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Game Object/Game Object" })]
    [EditorHelp("Select Nearest Game Object", "Use the nearest game object to change selected data.", "")]
    public class SelectNearestGameObjectNode : BaseSchematicNode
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
            "Game Object Settings", "Define which game objects will be used.", ""
        )]
        [EditorLayout(
            "dataChange.changeType", ListChangeType.Clear,
            elseCheckGroup = true
        )]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Determine which axis will be ignored for the distance check.
        /// </summary>
        [EditorHelp(
            "Ignore Distance",
            "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", ""
        )]
        public AxisBool ignoreDistance = new AxisBool();

        /// <summary>
        /// If true, the radius of the game objects will be ignored for the distance check.
        /// If false, the radius will be respected.
        /// </summary>
        [EditorHelp(
            "Ignore Radius",
            "The radius of the game objects will be ignored for the distance check.", ""
        )]
        public bool ignoreRadius = false;

        /// <summary>
        /// The distance will be checked from this position.
        /// </summary>
        [EditorInfo(
            endFoldout = true,
            separator = true,
            titleLabel = "Position"
        )]
        [EditorLayout(
            endCheckGroup = true
        )]
        public SchematicVector3 position = new SchematicVector3();


        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                var objects = usedObject.GetObjects(schematic);
                // The position is read once per run; ignoreDistance and ignoreRadius are passed
                // through unchanged to shape the distance measure.
                var nearestObject = TransformHelper.GetNearest(position.GetValue(schematic), objects,
                    ignoreDistance, ignoreRadius);
                // The candidate list can go to Maki.Pooling here because only nearestObject is
                // used from now on.
                Maki.Pooling.GameObjectLists.Add(objects);
                // When no nearest object is found, e.g. with no candidates, the selected data is
                // left as it was and the node still finishes.
                if (nearestObject != null)
                {
                    dataChange.Change(nearestObject, schematic, true);
                }
            }
            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // For a clear change, only the change settings are shown; position and axes are not
            // part of the summary in either case.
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
