/*
 * Destroys the machine components on the selected game objects whose asset setting refers to a
 * chosen schematic asset, searching either the objects alone or the objects with their children.
 * When the asset resolves to null, the object selection is not evaluated at all and the node only
 * continues to next.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Machine Component", "Removes a machine component from a game object.", "")]
    [NodeInfo("Machine")]
    public class RemoveMachineComponentNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Machine Object", label = "The game object the machine component will be removed from.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\nEvery machine component that uses this schematic asset will be removed.", "")]
        [EditorInfo(separator = true, titleLabel = "Component Settings")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
        
        /// <summary>
        /// When true, GetComponentsInChildren is used, which includes the object itself, so setting
        /// it widens the search rather than replacing it.
        /// </summary>
        [EditorHelp("In Children", "The machine components of child objects will also be removed.", "")]
        public bool inChildren = false;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("machineObject")) {
                usedObject.SetData(data.GetFile("machineObject"));
            }
        
            schematicAsset.Upgrade(data, "schematicAsset");
        }

        public override void Execute(Schematic schematic)
        {
            // The AssetSource is turned into the asset by an implicit conversion; a null result
            // skips every removal and every pool call.
            MakinomSchematicAsset usedSchematicAsset = schematicAsset;
            if (usedSchematicAsset != null) {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int c = 0; c < list.Count; c++) {
                    if (list[c] != null) {
                        BaseMachineComponent[] machines = inChildren ? list[c].GetComponentsInChildren<BaseMachineComponent>() : list[c].GetComponents<BaseMachineComponent>();
                        for (int m = 0; m < machines.Length; m++) {
                            // Components are matched by comparing their schematicAsset against the
                            // resolved asset, so components using other assets on the same object
                            // stay in place.
                            if (machines[m] != null && machines[m].assetSetting.schematicAsset == usedSchematicAsset) {
                                // Unity's Object.Destroy delays the actual removal until after the
                                // current update loop, so the components still exist while the
                                // schematic moves on.
                                UnityEngine.Object.Destroy(machines[m]);
                            }
                        }
                    }
                }
                Maki.Pooling.GameObjectLists.Add(list);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + schematicAsset.ToString();
        }
        
        public override Color EditorColor {
			get { return Maki.EditorSettings.machineNodeColor; }
		}
    }
}
