/*
 * Sorts a layout's content items into row groups and places them inside padded bounds. The
 * constructor shrinks the given bounds by the settings' padding. ContentChanged rebuilds the row
 * groups from the current content and calls MarkUpdate. UpdatePlacement does its work only while
 * markUpdate is above zero: it sizes each row, anchors the combined block of rows inside the
 * padded bounds and then places every row's items. ContentChanged therefore has to run after the
 * content list changes, before UpdatePlacement can give the new positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Makinom.UI
{
    public class GUIRowLayout : UI.GUIBaseLayout<GUIRowLayoutSettings>
    {
        /// <summary>
        /// One group per row, rebuilt from scratch on every ContentChanged; UpdatePlacement offsets
        /// and places each group in list order.
        /// </summary>
        protected List<GUILayoutRowAlignment> alignedContent = new List<GUILayoutRowAlignment>();

        public GUIRowLayout(GUIRowLayoutSettings settings, Rect bounds)
        {
            this.settings = settings;
            this.bounds = bounds;

            //Apply padding
            this.bounds.x += this.settings.padding.x;
            this.bounds.y += this.settings.padding.y;
            this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
            this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
        }

        public override void ContentChanged()
        {
            //Sort content into rows/columns
            alignedContent.Clear();
            // Flags the layout so the next UpdatePlacement recalculates positions for the
            // regrouped content.
            MarkUpdate();

            // With no content, alignedContent stays empty and UpdatePlacement also skips its work.
            if (content.Count > 0)
            {
                if (ColumnFill.Horizontal == settings.filling)
                {
                    GUILayoutRowAlignment rowAlignment = new GUILayoutRowAlignment();
                    alignedContent.Add(rowAlignment);

                    for (int i = 0; i < content.Count; i++)
                    {
                        // A new row starts once the current one holds fillCount items; fillCount 3
                        // with 7 items gives rows [0,1,2], [3,4,5], [6].
                        if (rowAlignment.Count == settings.fillCount)
                        {
                            rowAlignment = new GUILayoutRowAlignment();
                            alignedContent.Add(rowAlignment);
                        }

                        rowAlignment.Add(content[i]);
                    }
                }
                else
                {
                    // Vertical filling deals items round-robin over fillCount rows, so fillCount 3
                    // with 7 items gives rows [0,3,6], [1,4], [2,5] and items read down each
                    // column.
                    int currentRow = 0;

                    for (int i = 0; i < content.Count; i++)
                    {
                        if (currentRow >= alignedContent.Count)
                            alignedContent.Add(new GUILayoutRowAlignment());

                        alignedContent[currentRow].Add(content[i]);

                        currentRow++;

                        if (currentRow == settings.fillCount)
                            currentRow = 0;
                    }
                }

                //Invert horizontal
                if (settings.invertHorizontal)
                {
                    // Reverses item order inside every row; the vertical flip below only reverses
                    // the order of the rows themselves.
                    for (int i = 0; i < alignedContent.Count; i++)
                        alignedContent[i].content.Reverse();
                }

                //Invert vertical
                if (settings.invertVertical)
                    alignedContent.Reverse();
            }
        }
        
        public override void UpdatePlacement()
        {
            // markUpdate is reset before the work, so repeated calls do nothing until the next
            // MarkUpdate.
            if (markUpdate > 0 && content.Count > 0)
            {
                markUpdate = 0;
                Vector2 size = Vector2.zero;
                Rect bounds = new Rect();
                Vector2 highestContent = Vector2.zero;

                //Check for for highest column/row
                for (int i = 0; i < content.Count; i++)
                {
                    // An axis stays at 0 when its alignment option is off; the whole vector is
                    // passed to each row's UpdateSizes.
                    if (settings.alignColumnWidth && highestContent.x < content[i].Bounds.width)
                        highestContent.x = content[i].Bounds.width;

                    if (settings.alignRowHeight && highestContent.y < content[i].Bounds.height)
                        highestContent.y = content[i].Bounds.height;
                }

                //Update sizes
                for (int i = 0; i < alignedContent.Count; i++)
                {
                    // The union of all row bounds becomes the size of the whole block, which is
                    // used to anchor it and to align rows against the widest row.
                    alignedContent[i].UpdateSizes(highestContent, ref size, settings.spacing, settings.alignColumnWidth);

                    if (i == 0)
                        bounds = alignedContent[i].bounds;
                    else
                        ValueHelper.RectCombine(ref bounds, alignedContent[i].bounds);
                }

                // The space left over (layout size minus block size) is passed with the anchor to
                // get the block's offset inside the padded bounds.
                bounds.x = GUIHelper.GetXAnchor(this.bounds.width - bounds.width, settings.anchor);
                bounds.y = GUIHelper.GetYAnchor(this.bounds.height - bounds.height, settings.anchor);

                for (int i = 0; i < alignedContent.Count; i++)
                {
                    // Each row gets the layout origin plus the block offset plus a rowAlignment
                    // shift for its width difference to the block, then positions its own items
                    // from there.
                    alignedContent[i].bounds.x += this.bounds.x + bounds.x + GUIHelper.GetAlignment(bounds.width - alignedContent[i].bounds.width, settings.rowAlignment);
                    alignedContent[i].bounds.y += this.bounds.y + bounds.y;
                    alignedContent[i].UpdatePlacement(alignedContent[i].bounds.position, settings.spacing, settings.contentAnchor, settings.alignColumnWidth);
                }
            }
        }
    }
}
