namespace Makinom
{
    public enum VerticalTextAlignment
    {
        /// <summary>
        /// Aligns the text towards the top of the bounding rectangle
        /// </summary>
        Top,
        /// <summary>
        /// Aligns the text towards the middle of the bounding rectangle
        /// </summary>
        Middle,
        /// <summary>
        /// Aligns the text towards the bottom of the bounding rectangle
        /// </summary>
        Bottom
    }
}
