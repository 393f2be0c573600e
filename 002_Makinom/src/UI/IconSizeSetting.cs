/*
 * Stores which icon dimensions are fixed and turns a texture into a sized MultiContentIcon. A
 * value of -1 marks an axis that is not fixed. Width and Height return the stored values only for
 * the types that use them. GetIcon passes -1 for the free axis so that MultiContentIcon.SetSize
 * scales it from the texture's aspect ratio.
 */
using System;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Icon size.
    /// </summary>
    [Serializable]
    public class IconSizeSetting : BaseData
    {
        /// <summary>
        /// Icon size setting.
        /// </summary>
        [EditorHelp("Icon Size", "Select the used icon size:\n" +
            "- Original Size: The original size of the icon.\n" +
            "- Width Scale: Define the width of the icon, the height will be scaled accordingly.\n" +
            "- Height Scale: Define the height of the icon, the width will be scaled " +
            "accordingly.\n" +
            "- Width And Height: Define the width and height of the icon.", "")]
        public IconSizeType type = IconSizeType.OriginalSize;

        /// <summary>
        /// Icon width.
        /// </summary>
        [EditorHelp("Icon Width", "Define the icon width that will be used.", ""),
        EditorLimit(0),
        EditorLayout(new[] { nameof(type), nameof(type) },
            new object[] { IconSizeType.WidthScale, IconSizeType.WidthAndHeight },
            needed = Needed.OR, endCheckGroup = true)]
        public int width = 100;
        /// <summary>
        /// Icon height.
        /// </summary>
        [EditorHelp("Icon Height", "Define the icon height that will be used.", ""),
        EditorLimit(0),
        EditorLayout(new[] { nameof(type), nameof(type) },
            new object[] { IconSizeType.HeightScale, IconSizeType.WidthAndHeight },
            needed = Needed.OR, endCheckGroup = true)]
        public int height = 100;

        /// <summary>
        /// Icon width.
        /// </summary>
        public int Width
        {
            get
            {
                // For HeightScale or OriginalSize this returns -1 even though the width field
                // keeps its value, e.g. the default 100.
                if (IconSizeType.WidthScale == type ||
                    IconSizeType.WidthAndHeight == type)
                    return width;

                return -1;
            }
        }

        /// <summary>
        /// Icon height.
        /// </summary>
        public int Height
        {
            get
            {
                // For WidthScale or OriginalSize this returns -1 even though the height field
                // keeps its value.
                if (IconSizeType.HeightScale == type ||
                    IconSizeType.WidthAndHeight == type)
                    return height;

                return -1;
            }
        }

        /// <summary>
        /// Create icon.
        /// </summary>
        public MultiContentIcon GetIcon(Texture icon)
        {
            MultiContentIcon content = new MultiContentIcon(icon);

            // OriginalSize calls no SetSize and keeps the texture size taken by the constructor;
            // WidthScale 50 on a 200x100 texture gives scale 0.25 and size 50x25.
            if (IconSizeType.WidthScale == type)
                content.SetSize(width, -1);
            else if (IconSizeType.HeightScale == type)
                content.SetSize(-1, height);
            else if (IconSizeType.WidthAndHeight == type)
                content.SetSize(width, height);

            // A null texture is not checked here; the scaling branches read the texture's size.
            return content;
        }
    }
}
