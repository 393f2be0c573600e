/*
 * Enables or disables the components chosen by a SchematicComponentSelection, one component per
 * step. Execute prepares the list the node keeps, lets the selection fill it, and runs the first
 * Continue. Continue switches one component through DoChange and then either recurses or schedules
 * itself after the resolved delay. At the end the list is cleared but kept for the next run. When
 * waitBetween is off, the node finishes right after the first step; otherwise it finishes after
 * the last component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Enable Component", "Enables or disables a defined component from a game object.")]
	[NodeInfo("Game Object/Component")]
    public class EnableComponentNode : BaseSchematicNode
    {
		[EditorHelp("Enable/Disable", "If enabled, the component will be enabled.\nIf disabled, the component will be disabled.")]
        public bool enable = false;

		[EditorInfo(separator = true)]
        public SchematicComponentSelection component = new SchematicComponentSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between enabling/disabling components.\nOnly used if greater than 0 and more than one component will be used.")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all components to enable/disable before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// The component list is kept and reused between runs; index and tmpTimeBetween carry the
		/// progress from one Continue call to the next.
		/// </summary>
		private List<Component> list = null;
		private int index = 0;
		private float tmpTimeBetween = 0;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

			// Older saved data stores the delay as a plain float; it becomes a fixed
			// SchematicFloat.
			if (data.Contains<float>("timeBetween"))
			{
				float value = 0;
                data.Get<float>("timeBetween", ref value);
                timeBetweenValue = new SchematicFloat(value);
            }

            // Data holding "componentName" also supplies the scope and the target object under
            // "scope" and "onObject", all written into the component selection.
            if (data.Contains<string>("componentName"))
			{
                data.Get<string>("componentName", ref component.componentName);
				data.Get<ComponentScope>("scope", ref component.scope);
                component.usedObject.SetData(data.GetFile("onObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
			index = 0;
			// The list is made ready before GetComponents fills it by reference.
			ArrayHelper.GetBlank<Component>(ref list);
			component.GetComponents(schematic, ref list);

			if (list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);

				Continue(schematic);

				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
        }

		public override void Continue (Schematic schematic)
		{
			// Null entries are passed over; the index still moves forward.
			if (list[index] != null)
			{
				DoChange(list[index]);
			}
			
			index++;

			if (index < list.Count)
			{
				// A positive delay spaces the components out through StartContinue; otherwise the
				// rest are handled recursively in the same call.
				if (tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				// The list is cleared, not set to null, so the next Execute can reuse it.
				list.Clear();
				index = 0;

				if (waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

		/// <summary>
		/// Sets enabled according to the first matching type, checked in order: Behaviour,
		/// Collider, Renderer, ParticleEmitter, LODGroup. A component of any other type is left
		/// unchanged.
		/// </summary>
		private void DoChange (Component comp)
		{
			if (comp != null)
            {
                if (comp is Behaviour)
                {
                    ((Behaviour) comp).enabled = enable;
                }
                else if (comp is Collider)
                {
                    ((Collider) comp).enabled = enable;
                }
                else if (comp is Renderer)
                {
                    ((Renderer) comp).enabled = enable;
                }
                else if (comp is ParticleEmitter)
                {
                    ((ParticleEmitter) comp).enabled = enable;
                }
                else if (comp is LODGroup)
                {
                    ((LODGroup) comp).enabled = enable;
                }
            }
		}

        public override string GetNodeDetails()
        {
            return component + ": " + ((enable) ? "Enable" : "Disable");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
