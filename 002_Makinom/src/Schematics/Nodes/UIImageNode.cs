/*
 * Applies chosen settings to Image components on the selected objects. Execute walks every
 * selected object that has an Image directly on it. It writes only the settings whose flag is on,
 * in the order sprite, color, material, fill amount. Sprite, material and fill amount are resolved
 * inside the loop, once per matching object. Objects without an Image are skipped, and the
 * schematic continues to the next node afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Makinom;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Image", "Changes settings of an 'Image' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIImageNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Set Sprite", "Set the sprite of the image component.", "")]
        [EditorInfo(separator = true, titleLabel = "Image Settings")]
        public bool setSprite = false;
        
        /// <summary>
        /// Read only when setSprite is true. The sprite is fetched anew for each matching object.
        /// </summary>
        [EditorHelp("Sprite", "Select the sprite that will be used.", "")]
        [EditorLayout("setSprite", true, endCheckGroup = true, autoInit = true)]
        public SchematicSpriteSelection sprite;
        
        [EditorHelp("Set Color", "Set the color of the image component.", "")]
        [EditorInfo(separator = true)]
        public bool setColor = false;
        
        /// <summary>
        /// A fixed color, not a schematic value, so every image gets exactly this color. It
        /// defaults to white.
        /// </summary>
        [EditorHelp("Color", "The color that will be used.", "")]
        [EditorLayout("setColor", true, endCheckGroup = true)]
        public Color color = Color.white;
        
        [EditorHelp("Set Material", "Set the material of the image component.", "")]
        [EditorInfo(separator = true)]
        public bool setMaterial = false;
        
        [EditorHelp("Material", "The material that will be used.", "")]
        [EditorLayout("setMaterial", true, endCheckGroup = true, autoInit = true)]
        public SchematicMaterialSelection material;
        
        [EditorHelp("Set Fill Amount", "Set the fill amount of the image component.", "")]
        [EditorInfo(separator = true, titleLabel = "Fill Amount")]
        public bool setFillAmount = false;
        
        [EditorHelp("Fill Amount", "The amount the image is filled.\nValue has to be between 0 and 1.", "")]
        [EditorLayout("setFillAmount", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat fillAmount;
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // The Image must be on the object itself; children are not searched.
                    Image img = list[i].GetComponent<Image>();
                    if (img != null)
                    {
                        if (setSprite)
                        {
                            img.sprite = sprite.GetSprite(schematic);
                        }

                        if (setColor)
                        {
                            img.color = color;
                        }

                        if (setMaterial)
                        {
                            img.material = material.GetMaterial(schematic);
                        }

                        if (setFillAmount)
                        {
                            // Values outside 0-1 are clamped rather than rejected, so 1.4 fills
                            // the whole image and -0.2 leaves it empty.
                            img.fillAmount = Mathf.Clamp01(fillAmount.GetValue(schematic));
                        }
                    }
                }
            }
            // The list is pooled once the loop is done, and no code after this line reads list.
            Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Only the sprite appears in the node details. Color, material and fill changes are
            // not shown.
            return usedObject.ToString() + (setSprite ? ": " + sprite.ToString() : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
