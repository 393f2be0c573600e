/*
 * Holds one sprite asset plus an override that, once read or set, takes its place.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicSpriteSingle : BaseData
    {
        private Sprite usedSprite;
        [EditorHelp("Sprite", "Select the sprite you want to use.")]
        public AssetSource<Sprite> sprite = new AssetSource<Sprite>();

        public SchematicSpriteSingle() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            sprite.Upgrade(data, "sprite");

        }

        /// <summary>
        /// While the cache is null, each read fetches the asset again; a set value is returned
        /// instead of the asset.
        /// </summary>
        public Sprite Sprite
        {
            get { if (usedSprite == null) usedSprite = this.sprite; return usedSprite; }
            set { usedSprite = value; }
        }
    }
}
