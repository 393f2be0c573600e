/*
 * Holds an image's position and size inside a HUD element, each either in pixels or as a
 * percentage of the element's size, plus an anchor. GetBounds turns these settings into a pixel
 * Rect for given element bounds. SetBounds does the reverse and writes a given Rect back into the
 * same fields, in the units the percent flags select.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Makinom;

namespace Makinom.UI
{
    public class HUDImageBounds : BaseData
    {
        [EditorHelp("Position", "The position of the image.")]
        public Vector2 position = new Vector2(50, 50);
        [EditorHelp("Is Percent (Position)", "The position is in percent of the HUD element's size.")]
        public bool isPercentPosition = true;
        [EditorHelp("Anchor", "Select the anchor of the image.\nThe anchor defines which corner of the image will be placed at the position.")]
        public TextAnchor anchor = TextAnchor.MiddleCenter;

        [EditorHelp("Width", "The width of this HUD element.")]
        [EditorInfo(separator = true)]
        public float width = 100;
        [EditorHelp("Is Percent (Width)", "The width is in percent of the GUI box width (minus the content padding).")]
        public bool isPercentWidth = true;
        [EditorHelp("Height", "The height of this HUD element.")]
        [EditorInfo(separator = true)]
        public float height = 100;
        [EditorHelp("Is Percent (Height)", "The height is in percent of the GUI box height (minus the content padding).")]
        public bool isPercentHeight = true;

        public Rect GetBounds(Vector2 offset, Rect elementBounds)
        {
            // Position
            offset += isPercentPosition ? new Vector2(elementBounds.width * position.x / 100f, elementBounds.height * position.y / 100f) : position;
            // Bounds
            Rect bounds = new Rect(elementBounds.x + offset.x, elementBounds.y + offset.y, isPercentWidth ? elementBounds.width * width / 100f : width, isPercentHeight ? elementBounds.height * height / 100f : height);
            // E.g. element (10, 20, 200, 100), zero offset, position 50/50 percent and size
            // 100/100 percent give a rect at (110, 70) sized 200 x 100 before this step; GUIHelper
            // then moves it for the anchor, using the negated size.
            GUIHelper.GetRectAnchor(ref bounds, -bounds.width, -bounds.height, anchor);
            return bounds;
        }

        public void SetBounds(Rect bounds, Rect elementBounds)
        {
            // The anchor shift is undone first, so the stored position refers to the same point
            // GetBounds starts from before anchoring.
            GUIHelper.GetRectAnchorReverse(ref bounds, -bounds.width, -bounds.height, anchor);
            // Size
            width = isPercentWidth ? (bounds.width / elementBounds.width) * 100f : bounds.width;
            // Sizes are stored in the unit each percent flag selects, e.g. a 50 px wide rect in a
            // 200 px wide element stores width 25.
            height = isPercentHeight ? (bounds.height / elementBounds.height) * 100f : bounds.height;
            // Position
            bounds.x -= elementBounds.x;
            // Positions are made relative to the element first, matching GetBounds, which adds the
            // element origin back.
            bounds.y -= elementBounds.y;
            if (isPercentPosition)
            {
                // E.g. a relative x of 100 in a 200 px wide element stores 50 percent.
                position.x = (bounds.x / elementBounds.width) * 100f;
                position.y = (bounds.y / elementBounds.height) * 100f;
            }
            else
            {
                position.x = bounds.x;
                position.y = bounds.y;
            }
        }
    }
}
