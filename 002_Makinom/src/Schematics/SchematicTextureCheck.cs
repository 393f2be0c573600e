/*
 * Tests whether a given texture matches a texture selection set up for a schematic. It compares
 * either against the one texture the selection currently resolves to, or against any texture the
 * selection can provide.
 */
using UnityEngine;
using System;

namespace Makinom.Schematics
{
    /// <summary>
    /// Checks if a texture matches the selected texture.
    /// </summary>
    
    public class SchematicTextureCheck : BaseData
    {
        [EditorHelp("Texture", "Select the texture used for the check.")]
        public SchematicTextureSelection texture = new SchematicTextureSelection();

        [EditorHelp("Any Texture", "When using a texture resource, any of the defined textures can match.\nIf disabled, only the current texture (based on the 'Use Order') will be checked.")]
        public bool any = false;

        [EditorInfo(hide = true)]
        public int next = -1;

        /// <summary>
        /// Constructor.
        /// </summary>

        public SchematicTextureCheck()
        {
        }

        public bool Check(Texture tex, Schematic schematic)
        {
            // The any flag decides between a search across the selection and a comparison with a
            // single resolved texture.
            if (any)
            {
                // With any set, Contains searches the whole selection instead of resolving one
                // texture.
                return texture.Contains(tex, schematic);
            }
            else
            {
                // The resolved texture is compared with tex using UnityEngine.Object equality.
                return texture.GetTexture(schematic) == tex;
            }
        }

        public override string ToString()
        {
            // The label is taken from the texture selection alone; the any flag does not change
            // it.
            return texture.ToString();
        }
    }
}
