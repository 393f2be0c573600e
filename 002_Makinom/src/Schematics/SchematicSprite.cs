/*
 * Hands out sprites from a list of entries in sequence, reversed sequence or random order, using
 * one cursor, currentIndex, that persists between calls. The cursor starts at -1, is placed at the
 * first or last entry on the first call, and wraps around at either end.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicSprite : BaseData
    {
        [EditorHelp("Name", "The name of this sprite.\nWill only be displayed in the editor.")]
        [EditorInfo(expandWidth = true)]
        public string name = "";
        [EditorHelp("Use Order", "Select the order in which the sprites will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a sprite.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Sprite", "Adds a sprite.", "", "Remove", "Removes this sprite.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicSpriteSingle[] sprite = new SchematicSpriteSingle[] { new SchematicSpriteSingle() };

        /// <summary>
        /// Stays -1 until the first GetSprite call.
        /// </summary>
        private int currentIndex = -1;

        public SchematicSprite() { }

        /// <summary>
        /// Replaces every entry with one per given sprite but keeps the cursor, so an In Sequence
        /// position past the new length gives null once and then wraps to 0.
        /// </summary>
        public void SetSprite(Sprite[] sp)
        {
            sprite = new SchematicSpriteSingle[sp.Length];

            for (int i = 0; i < sp.Length; i++)
            {
                sprite[i] = new SchematicSpriteSingle();
                sprite[i].Sprite = sp[i];
            }
        }

        /// <summary>
        /// With three entries In Sequence, calls return entries 0, 1, 2, 0, and reversed 2, 1, 0,
        /// 2; Random picks a fresh position each call. An entry without a sprite returns null but
        /// still moves the cursor, and an empty array returns null without changing it.
        /// </summary>
        public Sprite GetSprite()
        {
            if (sprite.Length == 0)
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
                    currentIndex = sprite.Length - 1;
                }
            }

            if (useOrder == ResourceOrderType.Random)
            {
                currentIndex = UnityWrapper.Range(0, sprite.Length);
            }

            Sprite sp = null;

            // Also guards against a random value outside the array or a stale cursor left after
            // SetSprite.
            if (currentIndex >= 0 && currentIndex < sprite.Length && sprite[currentIndex].Sprite != null)
            {
                sp = sprite[currentIndex].Sprite;
            }

            if (useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;

                if (currentIndex >= sprite.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (useOrder == ResourceOrderType.InReversedSequence)
            {
                currentIndex--;

                if (currentIndex < 0)
                {
                    currentIndex = sprite.Length - 1;
                }
            }

            return sp;
        }
    }
}
