/*
 * Sets or resets one of three time scales, chosen by origin: Unity's, Makinom's or the running
 * schematic's. A set value is clamped so it never goes below 0. The node always finishes within
 * the same call and continues with next. SetData also reads older saved data that holds a plain
 * float scale and an internalScale flag.
 */
using UnityEngine;
using System;
using Makinom; 
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Change Time Scale", "Changes the time scale.\nThe time scale influences the speed of everything in the game - you can use this to create slow motion effects.")]
	[NodeInfo("Function", "Base", "Game/Game", "Machine")]
    public class ChangeTimeScaleNode : BaseSchematicNode
    {
		[EditorHelp("Reset", "Reset the time scale to the previous value.")]
        public bool reset = false;

		[EditorHelp("Time Scale", "The time scale that will be used.\nE.g.:\n- 1 is normal time.\n- 0.5 is slows down time by halve.\n- 2 quickens time by double.")]
		[EditorLayout("reset", false, endCheckGroup = true)]
        public SchematicFloat scaleValue = new SchematicFloat(1);

		[EditorHelp("Time Origin", "Select which time scale will be changed:\n- Unity: The Unity time scale will be changed, affecting everything in the game.\n- Makinom: The Makinom time scale will be changed, affecting only things related to Makinom (e.g. machines/schematics).\n- Schematic: The running schematic's time scale will be changed, affecting only this schematic.")]
		public SchematicTimeOriginType origin = SchematicTimeOriginType.Unity;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Only data that holds "scale" is converted. Here the value becomes a fixed
            // SchematicFloat.
            if (data.Contains<float>("scale"))
            {
                float value = 0;
                data.Get<float>("scale", ref value);
                scaleValue = new SchematicFloat(value);

                bool internalScale = false;
                // internalScale is read only inside this branch. When it is true, the origin
                // becomes Makinom; otherwise the origin keeps its current value.
                data.Get<bool>("internalScale", ref internalScale);

                if (internalScale)
                {
                    origin = SchematicTimeOriginType.Makinom;
                }
            }
        }

        public override void Execute(Schematic schematic)
        {
            if (origin == SchematicTimeOriginType.Unity)
            {
                // reset takes precedence over scaleValue, so scaleValue is not read at all in that
                // case.
                if (reset)
                {
                    Maki.Game.ResetUnityTimeScale();
                }
                else
                {
                    // Negative values are clamped, so a scale of -0.5 becomes 0 (time stops) and 2
                    // stays 2.
                    Maki.Game.UnityTimeScale = Mathf.Max(0, scaleValue.GetValue(schematic));
                }
            }
			else if (SchematicTimeOriginType.Makinom == origin)
			{
                if (reset)
                {
                    Maki.Game.ResetTimeScale();
                }
                else
                {
                    Maki.Game.TimeScale = Mathf.Max(0, scaleValue.GetValue(schematic));
                }
			}
			else if (SchematicTimeOriginType.Schematic == origin)
			{
                if (reset)
                {
					schematic.ResetTimeScale();
                }
                else
                {
                    schematic.TimeScale = Mathf.Max(0, scaleValue.GetValue(schematic));
                }
			}

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
			// Shows "Reset " with the origin when resetting; otherwise shows the origin followed
			// by the scale value's text.
			return (reset) ? "Reset " + origin : origin + " " + scaleValue;
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.functionNodeColor; }
        }
    }
}
