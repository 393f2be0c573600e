/*
 * Starts or stops particle emission on each target game object, one object per step. Emission
 * itself goes through ComponentHelper.EmitParticles, which receives the scope for each object.
 * Execute fetches the object list and runs the first Continue. Continue handles one object and
 * then either calls itself or schedules the next call after the resolved delay. The object list
 * returns to the GameObjectLists pool when it is used up or empty. waitBetween decides whether the
 * node finishes after the last object or right after the first step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Emit Particles", "Start or stop emitting particles on a game object.\nFor particles to start/stop emitting, the game object requires a 'ParticleEmitter' or 'ParticleSystem' component.")]
	[NodeInfo("Game Object/Component")]
    public class EmitParticlesNode : BaseSchematicNode
    {
		[EditorHelp("Emit", "If enabled, the game object will start emitting particles.\nIf disabled, the game object will stop emitting particles.")]
        public bool emit = false;

		[EditorHelp("Stop Before Start", "Stop emitting particles before starting.")]
		[EditorLayout("emit", true, endCheckGroup = true)]
        public bool stopBeforeStart = false;

		[EditorInfo(separator = true, titleLabel = "Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of particle emitters that will be used:\n- Single: A single emitter attached to the game object.\n- In Children: A single emitter attached to the game object or any child object.\n- In Parent: A single emitter attached to the game object or any parent object.\n- From Root: A single emitter attached to the game object's root or any child object (from the root).\n- All: All emitters attached to the game object.\n- All In Children: All emitters attached to the game object and child objects.\n- All In Parent: All emitters attached to the game object and parent objects.\n- All From Root: All emitters attached to the game object's root and child objects (from the root).")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorHelp("Time Between (s)", "The time in seconds between emitting particles on two objects.\nOnly used if greater than 0 and more than one object will be used.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all objects to emit particles before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Run state read by Continue: the pooled object list, the position of the next object, and
		/// the delay resolved once in Execute.
		/// </summary>
		private List<GameObject> list = null;
		private int index = 0;
		private float tmpTimeBetween = 0;

		public override void SetData (DataObject data)
		{
			base.SetData(data);

			// Old-style data stores the delay as a plain float; here it becomes a fixed
			// SchematicFloat.
			if (data.Contains<float>("timeBetween"))
			{
				float value = 0;
                data.Get<float>("timeBetween", ref value);
                timeBetweenValue = new SchematicFloat(value);
            }

			if (data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute (Schematic schematic)
		{
			// A list left from an earlier run that did not finish goes back to the pool before a
			// new one is fetched.
			if (list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			
			list = usedObject.GetObjects(schematic);
			index = 0;
			
			if (list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				
				// The first object is handled without a delay; the delay is only used between
				// objects.
				Continue(schematic);

				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// An empty list is pooled and cleared, and the schematic moves on at once.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;

				schematic.NodeFinished(next);
			}
		}

		public override void Continue (Schematic schematic)
		{

			if (list[index] != null)
			{
				// stopBeforeStart only matters when starting. With emit on, the object gets a stop
				// call and then a start call; with emit off, it gets a single stop call.
				if (emit && stopBeforeStart)
				{
					ComponentHelper.EmitParticles(list[index], false, scope);
				}

				ComponentHelper.EmitParticles(list[index], emit, scope);
			}

			// The index advances even for a null entry, so null objects are skipped rather than
			// retried.
			index++;

			if (index < list.Count)
			{
				// Example: 4 objects with a delay of 1 s are handled at 0, 1, 2 and 3 s; with a
				// delay of 0 all four are handled before Execute returns.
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
				// After the last object the list is pooled and the state reset, so a later Execute
				// starts clean.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;

				if (waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

		public override string GetNodeDetails ()
		{
			return usedObject + ": " + ((emit) ? "Start" : "Stop");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
