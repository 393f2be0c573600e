/*
 * Changes a RawImage component on each object selected by usedObject. Each option has its own set
 * flag, so only enabled settings are written and everything else on the component keeps its
 * current value. Texture and material are resolved from the schematic, while color and UV rect are
 * fixed values stored on the node. The node always continues through next.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Raw Image", "Changes settings of a 'Raw Image' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIRawImageNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorInfo(separator = true, titleLabel = "Image Settings")]
        [EditorHelp("Set Texture", "Set the texture of the image component.", "")]
        public bool setTexture = false;
        [EditorHelp("Texture", "Select the texture that will be used.", "")]
        [EditorLayout("setTexture", true, endCheckGroup = true, autoInit = true)]
        public SchematicTextureSelection texture;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Color", "Set the color of the image component.", "")]
        public bool setColor = false;
        [EditorHelp("Color", "The color that will be used.", "")]
        [EditorLayout("setColor", true, endCheckGroup = true)]
        public Color color = Color.white;

        [EditorInfo(separator = true)]
        [EditorHelp("Set UV Rect", "Set the UV rect of the image component.", "")]
        public bool setUVRect = false;
        [EditorHelp("UV Rect", "The UV rect that will be used.", "")]
        [EditorLayout("setUVRect", true, endCheckGroup = true)]
        public Rect uvRect = new Rect(0, 0, 1, 1);

        [EditorInfo(separator = true)]
        [EditorHelp("Set Material", "Set the material of the image component.", "")]
        public bool setMaterial = false;
        [EditorHelp("Material", "The material that will be used.", "")]
        [EditorLayout("setMaterial", true, endCheckGroup = true, autoInit = true)]
        public SchematicMaterialSelection material;

        public UIRawImageNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> objs = usedObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                // Null entries and objects without a RawImage are skipped without error. A mixed
                // selection therefore still updates the objects that do have the component.
                if (objs[i] != null)
                {
                    RawImage image = objs[i].GetComponent<RawImage>();
                    if (image != null)
                    {
                        if (setTexture)
                        {
                            // Texture and material are resolved inside the loop, so they are
                            // fetched once for each matching object rather than once per node.
                            image.texture = texture.GetTexture(schematic);
                        }
                        if (setColor)
                        {
                            image.color = color;
                        }
                        if (setUVRect)
                        {
                            image.uvRect = uvRect;
                        }
                        if (setMaterial)
                        {
                            image.material = material.GetMaterial(schematic);
                        }
                    }
                }
            }
            // The object list goes to the pooling list after the loop and is not used again.
            Maki.Pooling.GameObjectLists.Add(objs);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Only the texture setting appears in the details. Color, UV rect and material changes
            // are not shown.
            return usedObject.ToString() + (setTexture ? ": " + texture.ToString() : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
    }
}
