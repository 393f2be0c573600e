using UnityEngine;
using System;

namespace Makinom.UI
{
    /// <summary>
    /// Image settings.
    /// </summary>
    [Serializable]
    public class RelativeImage : DisplayImage
    {
        /// <summary>
        /// Image position is relative to the box.
        /// </summary>
        [EditorHelp("Relative Position", "The image will be placed relative to the GUI box " +
            "position.\nX=0, Y=0 will be at the upper left corner of the GUI box.", "")]
        public bool isRelative = true;
        /// <summary>
        /// Corner of the box the image position is relative to.
        /// </summary>
        [EditorHelp("Relative To", "Select the the corner of the GUI box the image's position " +
            "will be relative to.", "")]
        [EditorLayout(nameof(isRelative), true, endCheckGroup = true)]
        public TextAnchor relativeTo = TextAnchor.UpperLeft;

        /// <summary>
        /// Show image within box.
        /// </summary>
        /// <param name="windowRect">GUI box position and size.</param>
        public void ShowRelative(Rect windowRect)
        {
            if (isRelative)
            {
                Vector2 pos = GUIHelper.GetRectAnchor(windowRect, relativeTo);
                Show(pos.x, pos.y);
            }
            else
                Show();
        }

        
        /// <summary>
        /// Create game object for the image.
        /// </summary>
        /// <param name="box">Box containing the image.</param>
        /// <param name="siblingOffset">Offset sibling index.</param>
        /// <returns>Created game object.</returns>
        public GameObject CreateRelative(GUIBox box, int siblingOffset)
        {
            Rect bounds = box.bounds;

            //Offset made by GUIBox
            bounds.x += box.BaseOffset.x;
            bounds.y += box.BaseOffset.y;
            
            GUIHelper.GetRectAnchor(ref bounds, -bounds.width, -bounds.height, box.Settings.boxAnchor);

            Vector2 pos = isRelative ? GUIHelper.GetRectAnchor(bounds, relativeTo) : Vector2.zero;

            pos.x -= bounds.x;
            pos.y -= bounds.y;

            ImageLabel label = Create(pos.x, pos.y);
            if (label != null)
            {
                label.CreateObject(box, box.uiComponent.gameObject, false, true);

                if (label.rectTransform != null)
                {
                    label.rectTransform.transform.SetSiblingIndex(
                        box.gameObject.transform.GetSiblingIndex() + siblingOffset);

                    return label.rectTransform.gameObject;
                }
            }

            return null;
        }
    }
}
