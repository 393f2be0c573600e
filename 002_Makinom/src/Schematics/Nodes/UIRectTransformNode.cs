/*
 * Writes selected layout values to the RectTransform of each object chosen by usedObject. Every
 * property has its own enable flag and a SchematicVector3 value that is evaluated again for each
 * object. Only the anchored position uses all three axes. The other values are assigned to
 * two-dimensional RectTransform properties, which drops the Z component. Null objects and objects
 * without a RectTransform are skipped, and the node always continues through next.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Rect Transform", "Changes settings of a 'Rect Transform' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIRectTransformNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorInfo(separator = true, titleLabel = "Anchored Position Settings")]
        [EditorHelp("Set Anchored Position", "Set the anchored position (3D) of the rect transform.", "")]
        public bool setAnchoredPosition = false;
        [EditorLayout("setAnchoredPosition", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 anchoredPosition;
        
        [EditorInfo(separator = true, titleLabel = "Size Delta Settings")]
        [EditorHelp("Set Size Delta", "Set the size delta of the rect transform.\nThe Z-axis is not used.", "")]
        public bool setSizeDelta = false;
        [EditorLayout("setSizeDelta", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 sizeDelta;

        /// <summary>
        /// The pivot is normalized: (0.5, 0.5) is the center of the rect and (0, 0) its lower left
        /// corner.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Pivot Settings")]
        [EditorHelp("Set Pivot", "Set the pivot of the rect transform.\nI.e. the normalized position (0-1) in the rect transform it rotates around.The Z-axis is not used.", "")]
        public bool setPivot = false;
        [EditorLayout("setPivot", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 pivot;

        /// <summary>
        /// Anchors are normalized to the parent rect. An anchor min of (0, 0) together with an
        /// anchor max of (1, 1) stretches the anchors over the whole parent.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Anchor Min Settings")]
        [EditorHelp("Set Anchor Min", "Set the anchor minimum of the rect transform.\nI.e. the normalized position (0-1) to the lower left corner of the parent rect transform.The Z-axis is not used.", "")]
        public bool setAnchorMin = false;
        [EditorLayout("setAnchorMin", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 anchorMin;

        [EditorInfo(separator = true, titleLabel = "Anchor Max Settings")]
        [EditorHelp("Set Anchor Max", "Set the anchor maximum of the rect transform.\nI.e. the normalized position (0-1) to the upper right corner of the parent rect transform.The Z-axis is not used.", "")]
        public bool setAnchorMax = false;
        [EditorLayout("setAnchorMax", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 anchorMax;

        /// <summary>
        /// In Unity, offsetMin and offsetMax are derived from anchoredPosition, sizeDelta, pivot
        /// and anchors. Writing them recomputes anchoredPosition and sizeDelta.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Offset Min Settings")]
        [EditorHelp("Set Offset Min", "Set the offset minimum of the rect transform.\nI.e. the offset of the lower left corner relative to the lower left anchor.The Z-axis is not used.", "")]
        public bool setOffsetMin = false;
        [EditorLayout("setOffsetMin", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 offsetMin;

        [EditorInfo(separator = true, titleLabel = "Offset Max Settings")]
        [EditorHelp("Set Offset Max", "Set the offset maximum of the rect transform.\nI.e. the offset of the upper right corner to the upper right anchor.The Z-axis is not used.", "")]
        public bool setOffsetMax = false;
        [EditorLayout("setOffsetMax", true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 offsetMax;

        public UIRectTransformNode() : base() { }

        /// <summary>
        /// The assignments run in a fixed order: position, size, pivot, anchors and then offsets.
        /// When several options are enabled, later writes can change what earlier ones produced.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objs = usedObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                if (objs[i] != null)
                {
                    RectTransform rectTransform = objs[i].GetComponent<RectTransform>();
                    if (rectTransform != null)
                    {
                        if (setAnchoredPosition)
                        {
                            // This is the only assignment that keeps the Z value;
                            // anchoredPosition3D takes a full Vector3.
                            rectTransform.anchoredPosition3D = anchoredPosition.GetValue(schematic);
                        }
                        if (setSizeDelta)
                        {
                            // Assigning a Vector3 to the Vector2 sizeDelta keeps X and Y only. For
                            // example, (200, 50, 7) becomes a size delta of (200, 50).
                            rectTransform.sizeDelta = sizeDelta.GetValue(schematic);
                        }
                        if (setPivot)
                        {
                            rectTransform.pivot = pivot.GetValue(schematic);
                        }
                        if (setAnchorMin)
                        {
                            // Unity keeps the stored anchoredPosition and sizeDelta when anchors
                            // change. The anchors set here, after position and size, therefore
                            // move or resize the visible rect relative to the new anchor points.
                            rectTransform.anchorMin = anchorMin.GetValue(schematic);
                        }
                        if (setAnchorMax)
                        {
                            rectTransform.anchorMax = anchorMax.GetValue(schematic);
                        }
                        if (setOffsetMin)
                        {
                            // Offsets are written last, so they win over any anchored position or
                            // size delta set above. For example, an offset min of (10, 20) puts
                            // the lower left corner 10 units right of and 20 units above the lower
                            // left anchor. Unity adjusts anchoredPosition and sizeDelta to match.
                            rectTransform.offsetMin = offsetMin.GetValue(schematic);
                        }
                        if (setOffsetMax)
                        {
                            rectTransform.offsetMax = offsetMax.GetValue(schematic);
                        }
                    }
                }
            }
            // The object list goes to the pooling list once every object has been handled.
            Maki.Pooling.GameObjectLists.Add(objs);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The details show only the object selection, not which properties are changed.
            return usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
    }
}
