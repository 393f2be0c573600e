/*
 * Turns bar settings into an ImageLabel that shows either a chosen texture or a flat colour,
 * optionally drawn through an alpha-mask material. Both Create overloads follow one decision path:
 * image or colour, a blended colour when requested, then a masked or a plain label. The second
 * overload first calls CreateRects to cut the bounds and texture coordinates down to the filled
 * part of a bar. The flat-colour texture and the mask material are built on first use and kept in
 * private fields, so later edits to color, useMaterial or maskMaterial on the same instance do not
 * reach them. SetData wraps textures or materials stored directly under the "image" and
 * "maskMaterial" keys into asset sources.
 */
using Makinom;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Defines an image used for a HUD bar.
    /// </summary>
    public class BarImage : BaseData
    {
        /// <summary>
        /// Whether an image is used.
        /// If disabled, a color is used to fill the image.
        /// </summary>
        [EditorHelp("Use Image", "An image is used.\nIf disabled, a color is used to fill the image.")]
        public bool useImage = false;

        /// <summary>
        /// The image that will be displayed.
        /// </summary>
        [EditorHelp("Image", "Select the image that will be displayed.")]
        [EditorLayout("useImage", true, autoInit = true)]
        public AssetSource<Texture> image;

        /// <summary>
        /// The color of the image.
        /// </summary>
        [EditorHelp("Color", "Select the color that will be used.")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
        public Color color = Color.white;

        /// <summary>
        /// Whether an alpha mask (= image) is drawn over the image filling to hide some parts of it.
        /// </summary>
        [EditorHelp("Use Alpha Mask", "Use a texture as alpha mask to hide parts of the image.")]
        public bool useAlphaMask = false;

        /// <summary>
        /// Whether the mask material is used instead of the default mask material.
        /// </summary>
        [EditorHelp("Own Material", "Override the default mask material defined in 'Menus > Menu Settings'.\nIf disabled, the default mask material will be used.")]
        [EditorLayout("useAlphaMask", true)]
        public bool useMaterial = false;

        /// <summary>
        /// The material to use for the alpha mask.
        /// </summary>
        [EditorHelp("Mask Material", "Select the material that will be used.")]
        [EditorLayout("useMaterial", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public AssetSource<Material> maskMaterial;

        /// <summary>
        /// How to scale the image when the aspect ratio of it doesn't fit the aspect ratio to be drawn within.
        /// </summary>
        [EditorHelp("Scale Mode", "How to scale the image when the aspect ratio of it doesn't fit the aspect ratio to be drawn within.")]
        [EditorLayout(new string[] { "useImage", "useAlphaMask" }, new object[] { true, false }, endCheckGroup = true)]
        public ScaleMode scaleMode = ScaleMode.StretchToFill;

        /// <summary>
        /// Whether the image should be cropped to fill the whole filling of the bar or whether it should be stretched (default).
        /// </summary>
        [EditorHelp("Crop Image", "The image will be scaled using the value bar's full bounds, but the parts of the image exceeding the actual filling of the bar will be cropped (i.e. not displayed).")]
        [EditorLayout(new string[] { "useAlphaMask", "scaleMode" }, new object[] { true, ScaleMode.StretchToFill }, needed = Needed.Active, endCheckGroup = true, setDefault = true, defaultValue = false)]
        public bool cropImage = false;

        /// <summary>
        /// Whether to alpha blend the image on to the display (the default).
        /// If false, the picture is drawn on to the display.
        /// </summary>
        [EditorHelp("Alpha Blend", "Whether to alpha blend the image on to the display (the default).\nIf false, the picture is drawn on to the display.")]
        [EditorLayout(new string[] { "useImage", "useAlphaMask" }, new object[] { true, false })]
        public bool alphaBlend = true;

        /// <summary>
        /// A custom aspect ratio can be set to force the source image to be scaled as it should be shown when using the GUI.
        /// </summary>
        [EditorHelp("Image Aspect", "Aspect ratio to use for the source image.\nIf 0 (the default), the aspect ratio from the image is used. Pass in w/h for the desired aspect ratio.\nThis allows the aspect ratio of the source image to be adjusted without changing the pixel width and height.")]
        [EditorLayout("cropImage", false, endCheckGroup = true, endGroups = 2)]
        public float imageAspect = 0;

        /// <summary>
        /// Colored texture.
        /// </summary>
        private Texture2D colorTexture;

        /// <summary>
        /// Alpha mask material to be used for the image.
        /// </summary>
        private Material material;

        /// <summary>
        /// Creates the material to use for the alpha mask.
        /// </summary>
        private void CreateMaterial()
        {
            // Builds the mask material only once per instance; every later Create call reuses the
            // field.
            if (material == null)
            {
                Material toUse = null;
                // The own material is only considered when useMaterial is on. Assigning the asset
                // source to a Material goes through its implicit conversion, which can yield null.
                if (useMaterial)
                {
                    toUse = maskMaterial;
                }

                // Falls back to the default mask material from the GUI settings when no own
                // material is set or it resolved to null.
                if (toUse == null)
                {
                    toUse = Maki.GUI.Settings.defaultMaskMaterial;
                }

                // If neither material exists, material stays null, and the Create methods pass
                // that null into the masked ImageLabel.
                if (toUse != null)
                {
                    // The Material constructor copies the source, so this instance belongs to the
                    // bar image and changes to it do not touch the source asset.
                    material = new Material(toUse);
                }
            }
        }

        /// <summary>
        /// Gets the color texture.
        /// </summary>
        public Texture2D ColorTexture
        {
            get
            {
                // Created on first access and cached; changing color later leaves the cached
                // texture on the old colour.
                if (colorTexture == null)
                {
                    // A 2x2 texture has exactly four pixels, one per SetPixels entry, so every
                    // pixel holds the same colour and stretching it gives a flat fill.
                    colorTexture = new Texture2D(2, 2);
                    colorTexture.SetPixels(new Color[] { color, color, color, color });
                    // Apply uploads the pixel changes to the GPU; without it the texture would
                    // keep showing its initial contents.
                    colorTexture.Apply();
                }
                return colorTexture;
            }
        }

        /// <summary>
        /// Sets the data object of this HUD bar image.
        /// </summary>
        /// <param name="data">Data object with HUD bar image data.</param>
        public override void SetData(DataObject data)
        {
            // Base data is read first; the two checks below only convert keys that hold a raw
            // asset.
            base.SetData(data);

            // When the stored "image" entry is a plain Texture, it is replaced by a new
            // AssetSource that Upgrade fills from that entry. This is skipped when useImage is
            // off.
            if (useImage && data.Contains<Texture>("image"))
            {
                image = new AssetSource<Texture>();
                image.Upgrade(data, "image");
            }

            // Same conversion for the mask material, done only when an own material is in use.
            if (useMaterial && data.Contains<Material>("maskMaterial"))
            {
                maskMaterial = new AssetSource<Material>();
                maskMaterial.Upgrade(data, "maskMaterial");
            }
        }

        /// <summary>
        /// Creates the image.
        /// Since the alignment is fixed (left-to-right), this method is recommended for image filling objects, like button background images.
        /// </summary>
        /// <param name="bounds">The bounds to draw the image within.</param>
        /// <param name="doInterpolate">Whether the color (if used) will be interpolated between a given background color and the defined one.</param>
        /// <param name="interpolationColor">The color to interpolate the image color between.</param>
        /// <param name="interpolate">The amount to interpolate the color.</param>
        /// <returns>Gets the image label.</returns>
        public ImageLabel Create(Rect bounds, bool doInterpolate, Color interpolationColor, float interpolate)
        {
            // In the image branch, a texture that resolves to null leads to the null return at the
            // end, so callers must handle a missing label.
            if (useImage)
            {
                Texture toUse = image;
                if (toUse != null)
                {
                    // With a mask, scaleMode, alphaBlend and imageAspect are not passed on; the
                    // label gets only the texture, the bounds and the mask material.
                    if (useAlphaMask)
                    {
                        CreateMaterial();
                        return new ImageLabel(toUse, bounds, material);
                    }
                    else
                    {
                        return new ImageLabel(toUse, bounds, scaleMode, alphaBlend, imageAspect);
                    }
                }
            }
            else
            {
                Texture2D toUse = null;
                // Color.Lerp clamps the factor. For example, interpolate 0.25 gives 75%
                // interpolationColor and 25% color, and a negative value gives interpolationColor
                // alone. From 1 upward the cached ColorTexture is used instead of a new 2x2
                // texture.
                if (doInterpolate && interpolate < 1)
                {
                    Color interpolatedColor = Color.Lerp(interpolationColor, color, interpolate);
                    toUse = new Texture2D(2, 2);
                    toUse.SetPixels(new Color[] { interpolatedColor, interpolatedColor, interpolatedColor, interpolatedColor });
                    toUse.Apply();
                }
                else
                {
                    toUse = ColorTexture;
                }

                if (useAlphaMask)
                {
                    CreateMaterial();
                    return new ImageLabel(toUse as Texture, bounds, material);
                }
                else
                {
                    // Colour fills always stretch over the whole bounds with alpha blending and an
                    // aspect of 0, whatever scaleMode, alphaBlend and imageAspect hold.
                    return new ImageLabel(toUse as Texture, bounds, ScaleMode.StretchToFill, true, 0f);
                }
            }
            // Reached only when useImage is on but the image could not be resolved.
            return null;
        }

        /// <summary>
        /// Creates the image.
        /// This method defines a start and end percentage and a filling direction (left-to-right, right-to-left, top-to-bottom, bottom-to-top) to be able to fill HUD bars.
        /// </summary>
        /// <param name="bounds">The bounds to draw the image within.</param>
        /// <param name="filling">The way to fill the bar.</param>
        /// <param name="percentStart">The percentage at which the bar filling starts.</param>
        /// <param name="percentEnd">The percentage at which the bar filling ends.</param>
        /// <param name="doInterpolate">Whether the color (if used) will be interpolated between a given background color and the defined one.</param>
        /// <param name="interpolationColor">The color to interpolate the image color between.</param>
        /// <param name="interpolate">The amount to interpolate the color.</param>
        /// <returns>Gets the image label.</returns>
        public ImageLabel Create(Rect bounds, HUDBarFilling filling, float percentStart, float percentEnd, bool doInterpolate, Color interpolationColor, float interpolate)
        {
            Rect realBounds;
            Rect texCoords;
            // realBounds is the filled part of the bar and texCoords the matching part of the
            // texture; texCoords is only used by the cropping labels.
            CreateRects(bounds, out realBounds, out texCoords, filling, percentStart, percentEnd);

            if (useImage)
            {
                Texture toUse = image;
                if (toUse != null)
                {
                    if (useAlphaMask)
                    {
                        CreateMaterial();
                        // Cropping keeps the texture scaled to the full bar and shows only the
                        // texCoords region, so the picture stays in place while the filling
                        // changes. Without cropping, the whole texture is squeezed into
                        // realBounds.
                        if (cropImage)
                        {
                            return new ImageLabel(toUse, realBounds, texCoords, material);
                        }
                        else
                        {
                            return new ImageLabel(toUse, realBounds, material);
                        }
                    }
                    else
                    {
                        if (cropImage)
                        {
                            // The cropped unmasked label takes alphaBlend, but not scaleMode or
                            // imageAspect.
                            return new ImageLabel(toUse, realBounds, texCoords, alphaBlend);
                        }
                        else
                        {
                            return new ImageLabel(toUse, realBounds, scaleMode, alphaBlend, imageAspect);
                        }
                    }
                }
            }
            else
            {
                Texture2D toUse = null;
                // Same colour blend as the fixed-direction overload: below 1 a new texture holds
                // Lerp(interpolationColor, color, interpolate), otherwise the cached ColorTexture
                // is used.
                if (doInterpolate && interpolate < 1)
                {
                    Color interpolatedColor = Color.Lerp(interpolationColor, color, interpolate);
                    toUse = new Texture2D(2, 2);
                    toUse.SetPixels(new Color[] { interpolatedColor, interpolatedColor, interpolatedColor, interpolatedColor });
                    toUse.Apply();
                }
                else
                {
                    toUse = ColorTexture;
                }

                if (useAlphaMask)
                {
                    CreateMaterial();
                    // With a mask, cropImage decides whether the texture coordinates are handed to
                    // the label.
                    if (cropImage)
                    {
                        return new ImageLabel(toUse as Texture, realBounds, texCoords, material);
                    }
                    else
                    {
                        return new ImageLabel(toUse as Texture, realBounds, material);
                    }
                }
                else
                {
                    // Unmasked colour fills ignore cropImage and stretch over realBounds.
                    return new ImageLabel(toUse as Texture, realBounds, ScaleMode.StretchToFill, true, 0f);
                }
            }
            // Reached only when useImage is on and the image resolves to null.
            return null;
        }

        /// <summary>
        /// Creates the real bar bounds (where the bar is actually drawn) and the texture coordinates (if an image is used and cropping is enabled).
        /// </summary>
        /// <param name="bounds">Main bounds of the control to be drawn within.</param>
        /// <param name="realBounds">Real bar bounds after manipulation.</param>
        /// <param name="texCoords">Used texture coordinates for cropping.</param>
        /// <param name="filling">The way to fill the bar.</param>
        /// <param name="percentStart">The percentage at which the bar filling starts.</param>
        /// <param name="percentEnd">The percentage at which the bar filling ends.</param>
        private void CreateRects(Rect bounds, out Rect realBounds, out Rect texCoords, HUDBarFilling filling, float percentStart, float percentEnd)
        {
            // Percentages are fractions of the full bar, from 0 to 1 with percentStart not above
            // percentEnd; the size is their difference, so reversed values give a negative width
            // or height. Example with bounds x 10, width 200, start 0 and end 0.3: left-to-right
            // gives x 10 and width 60, and a texture region from 0 with width 0.3.
            if (filling == HUDBarFilling.LeftToRight)
            {
                realBounds = new Rect(bounds.x + (bounds.width * percentStart), bounds.y, bounds.width * (percentEnd - percentStart), bounds.height);
                texCoords = new Rect(percentStart, 0, percentEnd - percentStart, 1);
            }
            else if (HUDBarFilling.RightToLeft == filling)
            {
                // Measured from the right edge: with the same numbers, x becomes 10 + 200 × 0.7 =
                // 150, so the 60-pixel fill ends at the bar's right edge at 210, and the texture
                // region starts at 0.7.
                realBounds = new Rect(bounds.x + (bounds.width * (1 - percentEnd)), bounds.y, bounds.width * (percentEnd - percentStart), bounds.height);
                texCoords = new Rect(1 - percentEnd, 0, percentEnd - percentStart, 1);
            }
            else if (HUDBarFilling.TopToBottom == filling)
            {
                // Screen y grows downward, so the fill starts percentStart of the height below the
                // top. Unity texture coordinates grow upward, so the texture region begins at 1 -
                // percentEnd, which selects the same top slice of the image.
                realBounds = new Rect(bounds.x, bounds.y + (bounds.height * percentStart), bounds.width, bounds.height * (percentEnd - percentStart));
                texCoords = new Rect(0, 1 - percentEnd, 1, percentEnd - percentStart);
            }
            else if (HUDBarFilling.BottomToTop == filling)
            {
                // The fill is anchored at the bottom. For height 100, start 0.2 and end 0.6, y is
                // offset by 40 and the height is 40; the texture region runs upward from 0.2 to
                // 0.6, matching that same band of the image.
                realBounds = new Rect(bounds.x, bounds.y + (bounds.height * (1 - percentEnd)), bounds.width, bounds.height * (percentEnd - percentStart));
                texCoords = new Rect(0, percentStart, 1, percentEnd - percentStart);
            }
            else
            {
                // Any other filling value draws over the full bounds with the whole texture.
                realBounds = bounds;
                texCoords = new Rect(0, 0, 1, 1);
            }
        }
    }
}
