/*
 * Picks a texture either from its own asset or by textureID from a numbered texture list on a
 * given Schematic. ID 0 means the own asset and ID n means list entry n-1, both for lookups and
 * containment tests and for the label shown.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicTextureSelection : BaseData, ICustomVisualization
    {
        [EditorHelp("Texture", "Select the texture that will be used.")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150, isTabPopup = true, tabPopupID = 4)]
        public int textureID = 0;
        [EditorHelp("Texture Asset", "Select the texture asset that will be used.")]
        [EditorInfo(indent = true)]
        [EditorLayout("textureID", 0, endCheckGroup = true)]
        public AssetSource<Texture> texture = new AssetSource<Texture>();

        public SchematicTextureSelection() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            texture.Upgrade(data, "texture");
        }

        public Texture GetTexture(Schematic schematic)
        {
            if (textureID == 0)
            {
                return texture;
            }
            else
            {
                return schematic.GetTexture(textureID - 1);
            }
        }

        /// <summary>
        /// For textureID 0 this compares the own asset with tex; otherwise the schematic checks
        /// entry textureID - 1, so ID 2 tests entry 1.
        /// </summary>
        public bool Contains(Texture tex, Schematic schematic)
        {
            if (textureID == 0)
            {
                return texture == tex;
            }
            else
            {
                return schematic.ContainsTexture(textureID - 1, tex);
            }
        }

        public override string ToString()
        {
            if (textureID == 0)
            {
                return texture != null ? texture.ToString() : "null";
            }

            // Shows "Texture 1" for textureID 2.
            return "Texture " + (textureID - 1);
        }
    }
}
