/*
 * Changes the range and value of Slider components on the selected objects. Execute visits each
 * selected object with a Slider directly on it. It applies the enabled settings in a fixed order:
 * minimum, maximum, then value, either raw or normalized. Objects without a Slider are skipped,
 * and the schematic then moves on to the next node.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Makinom;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Slider", "Changes settings of a 'Slider' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UISliderNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Set Value", "Set the value of the slider component.", "")]
        [EditorInfo(separator = true, titleLabel = "Value Settings")]
        public bool setValue = false;
        
        /// <summary>
        /// Used only when setValue is on. It chooses whether value is taken as a fraction of the
        /// slider's range or as a raw number.
        /// </summary>
        [EditorHelp("Is Normalized", "Sets the normalized value (0-1) of the slider.", "")]
        [EditorLayout("setValue", true)]
        public bool setNormalized = false;

        [EditorHelp("Value", "The value the slider component will be set to.", "")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicFloat value;
        
        [EditorHelp("Set Min Value", "Set the minimum value of the slider component.", "")]
        [EditorInfo(separator = true, titleLabel = "Min Value Settings")]
        public bool setMinValue = false;
        
        [EditorHelp("Min Value", "The minimum value the slider component will be set to.", "")]
        [EditorLayout("setMinValue", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat minValue;
        
        [EditorHelp("Set Max Value", "Set the maximum value of the slider component.", "")]
        [EditorInfo(separator = true, titleLabel = "Max Value Settings")]
        public bool setMaxValue = false;
        
        [EditorHelp("Max Value", "The maximum value the slider component will be set to.", "")]
        [EditorLayout("setMaxValue", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat maxValue;
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    Slider slider = list[i].GetComponent<Slider>();
                    if (slider != null)
                    {
                        // Min and max are set before the value so that the value lands in the new
                        // range. Unity's Slider clamps its value to the current range, so with an
                        // old max of 1, setting value 5 before raising max to 10 would leave 1.
                        if (setMinValue)
                        {
                            slider.minValue = minValue.GetValue(schematic);
                        }

                        if (setMaxValue)
                        {
                            slider.maxValue = maxValue.GetValue(schematic);
                        }

                        if (setValue)
                        {
                            if (setNormalized)
                            {
                                // A normalized value maps onto the current range. With min 10 and
                                // max 20, 0.5 sets the slider to 15.
                                slider.normalizedValue = value.GetValue(schematic);
                            }
                            else
                            {
                                // The raw value is passed as is, and the Slider keeps it within
                                // minValue and maxValue.
                                slider.value = value.GetValue(schematic);
                            }
                        }
                    }
                }
            }
            // The list is pooled after the loop's last read of it.
            Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The details show the value only. Range changes and the normalized flag are not
            // shown.
            return usedObject.ToString() + (setValue ? ": " + value.ToString() : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
