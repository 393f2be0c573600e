/*
 * Holds one texture asset plus an override that, once read or set, stands in for it.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicTextureSingle : BaseData
    {
        private Texture usedTexture;
        [EditorHelp("Texture", "Select the texture you want to use.")]
        public AssetSource<Texture> texture = new AssetSource<Texture>();

        public SchematicTextureSingle() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            texture.Upgrade(data, "texture");

        }

        /// <summary>
        /// While the cache is null, each read fetches the asset again through its implicit
        /// conversion; a set value is returned instead of the asset.
        /// </summary>
        public Texture Texture
        {
            get { if (usedTexture == null) usedTexture = this.texture; return usedTexture; }
            set { usedTexture = value; }
        }
    }
}
