using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Icon content.
    /// </summary>
    public class MultiContentIcon
    {
        /// <summary>
        /// Icon image.
        /// </summary>
        public Texture icon;
        /// <summary>
        /// Icon size.
        /// </summary>
        public Vector2 size;

        /// <summary>
        /// New icon.
        /// </summary>
        /// <param name="icon">Icon image.</param>
        public MultiContentIcon(Texture icon)
        {
            this.icon = icon;

            if (this.icon != null)
                size = new Vector2(this.icon.width, this.icon.height);
        }
        /// <summary>
        /// New icon.
        /// </summary>
        /// <param name="icon">Icon image.</param>
        /// <param name="width">Icon width.</param>
        /// <param name="height">Icon height.</param>
        public MultiContentIcon(Texture icon, int width, int height)
        {
            this.icon = icon;

            if (this.icon != null)
            {
                size = new Vector2(this.icon.width, this.icon.height);

                if (width >= 0 || height >= 0)
                    SetSize(width, height);
            }
        }

        /// <summary>
        /// Set the width and height of the icon.
        /// </summary>
        /// <param name="width">Widht of icon.</param>
        /// <param name="height">Height of icon.</param>
        public void SetSize(int width, int height)
        {
            if (width < 0)
            {
                float scale = (float)height / (float)icon.height;

                width = (int)(icon.width * scale);
            }
            else if (height < 0)
            {
                float scale = (float)width / (float)icon.width;

                height = (int)(icon.height * scale);
            }

            size.Set(width, height);
        }

        /// <summary>
        /// Create an icon as label.
        /// </summary>
        /// <param name="xPos">Rect and content x position offset (new position).</param>
        /// <param name="yPos">Rect and content y position offset.</param>
        /// <returns>New icon label.</returns>
        public ImageLabel CreateLabel(ref float xPos, ref float yPos)
        {
            ImageLabel label = new ImageLabel(icon,
                new Rect(xPos, yPos, size.x, size.y));

            xPos += size.x;

            return label;
        }
    }
}
