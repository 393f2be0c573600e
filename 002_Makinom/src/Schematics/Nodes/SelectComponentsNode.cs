/*
 * Writes components into selected data. Unless the change is Clear, the components found by the
 * component selection are collected into a new list and passed to dataChange.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Selects components and uses them to change selected data.
    /// </summary>
    [NodeInfo(new [] { "Value/Selected Data", "Game Object/Component" })]
    [EditorHelp("Select Components", "Uses components to change selected data.", "")]
    public class SelectComponentsNode : BaseSchematicNode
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
        /// Determines from which components will be used.
        /// </summary>
        [EditorInfo(
            "Component Settings", "Define which components will be used.", "",
            endFoldout = true
        )]
        public SchematicComponentSelection component = new SchematicComponentSelection();


        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            if (ListChangeType.Clear == dataChange.changeType)
            {
                // Clear passes null, so no components are searched.
                dataChange.Change(null, schematic, true);
            }
            else
            {
                // A fresh list is filled by GetComponents through ref and then given to
                // dataChange.Change.
                List<Component> components = new List<Component>();
                component.GetComponents(schematic, ref components);
                dataChange.Change(components, schematic, true);
            }
            
            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // For a clear change, only the change settings are shown, since no components are
            // used.
            if (dataChange.IsClear)
            {
                return dataChange + "";
            }

            return dataChange + ": " + component;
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
