/*
 * Picks a sprite either from its own asset field or by number from the sprite list of a given
 * Schematic; spriteID 0 selects the own asset, and any higher ID refers to the list entry one
 * below it.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicSpriteSelection : BaseData, ICustomVisualization
    {
        [EditorHelp("Sprite", "Select the sprite that will be used.")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150, isTabPopup = true, tabPopupID = 5)]
        public int spriteID = 0;
        [EditorHelp("Sprite Asset", "Select the sprite asset that will be used.")]
        [EditorInfo(indent = true)]
        [EditorLayout("spriteID", 0, endCheckGroup = true)]
        public AssetSource<Sprite> sprite = new AssetSource<Sprite>();

        public SchematicSpriteSelection() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            sprite.Upgrade(data, "sprite");
        }

        /// <summary>
        /// For spriteID 3 this asks the schematic for its sprite 2; the own asset is returned
        /// through its implicit conversion to Sprite.
        /// </summary>
        public Sprite GetSprite(Schematic schematic)
        {
            if (spriteID == 0)
            {
                return sprite;
            }
            else
            {
                return schematic.GetSprite(spriteID - 1);
            }
        }

        public override string ToString()
        {
            if (spriteID == 0)
            {
                return sprite.ToString();
            }

            // Shows "Sprite 2" for spriteID 3.
            return "Sprite " + (spriteID - 1);
        }
    }
}
