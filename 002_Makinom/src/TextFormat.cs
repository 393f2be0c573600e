using UnityEngine;

namespace Makinom
{
    /// <summary>
    ///     <see cref="TextFormat" /> defines settings for text rendering.
    /// </summary>
    public struct TextFormat
    {
        /// <summary>
        ///     Text color for normal text.
        /// </summary>
        public Color color;

        /// <summary>
        ///     Flag if text shadow should be used.
        /// </summary>
        public bool showShadow;

        /// <summary>
        ///     Text shadow color (used for normal text).
        /// </summary>
        public Color shadowColor;

        /// <summary>
        ///     Text shadow offset from normal text.
        /// </summary>
        public Vector2 shadowOffset;

        /// <summary>
        ///     Flag if text outline should be used.
        /// </summary>
        public bool showOutline;

        /// <summary>
        ///     Text outline color for normal text.
        /// </summary>
        public Color outlineColor;

        /// <summary>
        ///     Text outline offset from normal text.
        /// </summary>
        public Vector2 outlineOffset;

        /// <summary>
        ///     Font used for rendering the text.
        /// </summary>
        public Font font;

        /// <summary>
        ///     Font size.
        /// </summary>
        public int fontSize;

        /// <summary>
        ///     Font style.
        /// </summary>
        public FontStyle fontStyle;

        /// <summary>
        ///     Spacing between lines.
        /// </summary>
        public float lineSpacing;

        /// <summary>
        ///     Horizontal text alignment (in a rect).
        /// </summary>
        public TextAlignment alignment;

        /// <summary>
        ///     Vertical text alignment (in a rect).
        /// </summary>
        public VerticalTextAlignment vAlignment;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Makinom.TextFormat"/> struct.
        /// </summary>
        /// <param name="setting">The <see cref="TextFormatSettings"/> (<see cref="TextFormat"/>) used to create this <see cref="Makinom.TextFormat"/>.</param>
        public TextFormat(TextFormatSettings setting)
        {
            this.color = setting.color;
            this.showShadow = setting.showShadow;
            this.shadowColor = setting.shadowColor;
            this.shadowOffset = setting.shadowOffset;
            this.showOutline = setting.showOutline;
            this.outlineColor = setting.outlineColor;
            this.outlineOffset = setting.outlineOffset;
            this.font = setting.font;
            this.fontSize = setting.fontSize;
            this.fontStyle = setting.fontStyle;
            this.lineSpacing = setting.lineSpacing;
            this.alignment = setting.alignment;
            this.vAlignment = setting.vAlignment;
        }

        /// <summary>
        ///     Enables implicit conversion from <see cref="TextFormatSettings"/> to <see cref="TextFormat"/>.
        /// </summary>
        /// <param name="setting">The <see cref="TextFormatSettings"/> (<see cref="TextFormat"/>) object.</param>
        /// <returns>The converted <see cref="TextFormat"/>.</returns>
        public static implicit operator TextFormat(TextFormatSettings setting)
        {
            return new TextFormat(setting);
        }

        /// <summary>
        ///     Sets the text format - i.e. sets the font the the GUI style.
        /// </summary>
        /// <param name="textStyle">Text style (GUIStyle).</param>
        public void SetTextFormat(GUIStyle textStyle)
        {
            bool set = (this.font != null);
            if (set)
            {
                textStyle.font = this.font;
            }
            else
            {
                textStyle.font = Maki.GUI.Settings.newUI.defaultFont;
            }

            textStyle.fontSize = this.fontSize;
            textStyle.fontStyle = this.fontStyle;
        }

        /// <summary>
        ///     Gets the shadow rectangle from text rect.
        /// </summary>
        /// <returns>The shadow rectangle - i.e. text rectangle with shadow offset.</returns>
        /// <param name="position">Text position.</param>
        /// <param name="size">Text size.</param>
        public Rect GetShadowRect(Vector2 position, Vector2 size)
        {
            return new Rect(position.x + this.shadowOffset.x, position.y + this.shadowOffset.y, size.x, size.y);
        }
    }
}
