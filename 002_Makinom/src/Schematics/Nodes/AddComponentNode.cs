/*
 * Adds a component, given by its name, to each game object the target selection yields, working
 * through the objects one at a time. Execute fetches the object list, stores it with a running
 * index and the resolved delay, and makes the first Continue call. Continue adds the component to
 * the current object, then either calls itself at once or asks the schematic to call it again
 * after the delay. The object list goes back to the GameObjectLists pool once it is empty or used
 * up. With waitBetween off, Execute moves the schematic on right after the first step, and
 * Continue stays silent at the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Add Component", "Adds a defined component to a game object.")]
	[NodeInfo("Game Object/Component")]
    public class AddComponentNode : BaseSchematicNode
    {
		[EditorHelp("Component Name", "The name of the component that will be added.")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
        public string componentName = "";

		[EditorInfo(separator = true, titleLabel = "Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between adding a component to two objects.\nOnly used if greater than 0 and more than one object will be used.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all objects to add a component before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// State shared between Execute and every Continue call: the pooled object list, the
		/// position of the next object to handle, and the delay resolved once per run.
		/// </summary>
		private List<GameObject> list = null;
		private int index = 0;
		private float tmpTimeBetween = 0;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // A plain float stored under "timeBetween" is turned into a fixed SchematicFloat.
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

        public override void Execute(Schematic schematic)
        {
			// An empty component name adds nothing and goes straight to the next node.
			if (componentName != "")
			{ 
				// A list left by an earlier run that did not reach its end is handed back to the
				// pool before it is replaced.
				if (list != null)
				{
					Maki.Pooling.GameObjectLists.Add(list);
				}

				list = usedObject.GetObjects(schematic);
				index = 0;

				if (list.Count > 0)
				{
					tmpTimeBetween = timeBetweenValue.GetValue(schematic);

					// The first object is always handled at once; the delay only applies between
					// objects.
					Continue(schematic);

					if (!waitBetween)
					{
						schematic.NodeFinished(next);
					}
					
					return;
				}

				// An empty selection still returns its list to the pool before moving on.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
			}

			schematic.NodeFinished(next);
		}

		public override void Continue (Schematic schematic)
		{
			// A null entry is skipped, but the index still advances so the run keeps its count.
			if (list[index] != null)
			{
                ComponentHelper.Add(list[index], componentName);
			}
			
			index++;

			if (index < list.Count)
			{
				// Example with 3 objects and a delay of 0.5: the first gets the component at once,
				// the second 0.5 s later and the third 1 s later; with a delay of 0 all three are
				// handled in one chain of calls.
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
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;

				if (waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

        public override string GetNodeDetails()
        {
            return usedObject + ": " + componentName;
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
