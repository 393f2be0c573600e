/*
 * Hands out textures from a list of entries in sequence, reversed sequence or random order, using
 * a cursor that persists between GetTexture calls and wraps at either end. Callers can also test
 * whether a texture is present and replace or append entries at run time; none of these changes
 * resets the cursor.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicTexture : BaseData
    {
        [EditorHelp("Name", "The name of this texture.\nWill only be displayed in the editor.")]
        [EditorInfo(expandWidth = true)]
        public string name = "";
        [EditorHelp("Use Order", "Select the order in which the textures will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a texture.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Texture", "Adds a texture.", "", "Remove", "Removes this texture.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicTextureSingle[] texture = new SchematicTextureSingle[] { new SchematicTextureSingle() };

        /// <summary>
        /// Stays -1 until the first GetTexture call places it at the first or last entry.
        /// </summary>
        private int currentIndex = -1;

        public SchematicTexture() { }

        /// <summary>
        /// Compares each entry's resolved texture with tex and stops at the first match; an empty
        /// array gives false. Reading Texture also fills each entry's cache from its asset.
        /// </summary>
        public bool Contains(Texture tex)
        {
            for (int i = 0; i < texture.Length; i++)
            {
                if (texture[i].Texture == tex)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces all entries with a single one holding tex.
        /// </summary>
        public void SetTexture(Texture tex)
        {
            texture = new SchematicTextureSingle[1];
            texture[0] = new SchematicTextureSingle();
            texture[0].Texture = tex;
        }

        public void SetTexture(Texture[] tex)
        {
            texture = new SchematicTextureSingle[tex.Length];

            for (int i = 0; i < tex.Length; i++)
            {
                texture[i] = new SchematicTextureSingle();
                texture[i].Texture = tex[i];
            }
        }

        /// <summary>
        /// The array is passed by ref so the helper can put a longer array into the field.
        /// </summary>
        public void AddTexture(Texture tex)
        {
            SchematicTextureSingle s = new SchematicTextureSingle();
            s.Texture = tex;
            ArrayHelper.Add(ref texture, s);
        }

        /// <summary>
        /// With three entries In Sequence, calls return entries 0, 1, 2, 0, and In Reversed
        /// Sequence 2, 1, 0, 2; Random picks a new position each call. Entries without a texture
        /// return null but the cursor still moves, and an empty array returns null.
        /// </summary>
        public Texture GetTexture()
        {
            if (texture.Length == 0)
            {
                return null;
            }

            if (currentIndex == -1)
            {
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex = texture.Length - 1;
                }
            }

            if (useOrder == ResourceOrderType.Random)
            {
                currentIndex = UnityWrapper.Range(0, texture.Length);
            }

            Texture tex = null;

            // Guards against a stale cursor after the entries were replaced with fewer, and
            // against a random value outside the array.
            if (currentIndex >= 0 && currentIndex < texture.Length && texture[currentIndex].Texture != null)
            {
                tex = texture[currentIndex].Texture;
            }

            if (useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;

                if (currentIndex >= texture.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (useOrder == ResourceOrderType.InReversedSequence)
            {
                currentIndex--;

                if (currentIndex < 0)
                {
                    currentIndex = texture.Length - 1;
                }
            }

            return tex;
        }
    }
}
