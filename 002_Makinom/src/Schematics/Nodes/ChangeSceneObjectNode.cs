/*
 * Switches the scene object on 'Scene Object Components' found on the target game objects to the
 * one chosen by sceneObjectID. Execute gathers the game objects, collects their components within
 * the chosen scope, and then returns the game object list to the pool at once. Continue works
 * through the component list one entry per step, with an optional delay between entries. The node
 * finishes after the last entry when waitBetween is on, or right after the first step when it is
 * off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Change Scene Object", "Changes the scene object used by a 'Scene Object Component'.")]
	[NodeInfo("Game Object/Component")]
    public class ChangeSceneObjectNode : BaseSchematicNode
    {
		[EditorHelp("Scene Object", "Select the scene object that will be used.")]
		[EditorInfo(DataType.SceneObject)]
		public int sceneObjectID = 0;

		[EditorInfo(separator = true, titleLabel = "Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of scene objects components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorHelp("Time Between (s)", "The time in seconds between changing two scene object components.\nOnly used if greater than 0 and more than one object will be used.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all objects to change before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;

		/// <summary>
		/// Components still to be changed, the position of the next one, and the delay resolved
		/// once in Execute. Continue reads all three.
		/// </summary>
		private List<SceneObjectComponent> list = null;
		private int index = 0;
		private float tmpTimeBetween = 0;

		public override void Execute (Schematic schematic)
		{
			List<GameObject> objects = usedObject.GetObjects(schematic);
			// Only the collected components are used from here on. The game object list is needed
			// just for this lookup, so it goes back to the pool in the next step.
			list = ComponentHelper.Get<SceneObjectComponent>(objects, scope);
			Maki.Pooling.GameObjectLists.Add(objects);
			index = 0;
			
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
				// With no components found, the list is dropped and the schematic moves on without
				// any Continue call.
				list = null;

				schematic.NodeFinished(next);
			}
		}

		public override void Continue (Schematic schematic)
		{
			// A null component is skipped; the index still advances.
			if (list[index] != null)
			{
				list[index].LoadSceneObject(sceneObjectID);
			}
			
			index++;

			if (index < list.Count)
			{
				// A delay of 0 or less handles the remaining components in one recursive chain
				// within the same call; a positive delay spreads them out through StartContinue.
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
				// The component list is only dropped, not pooled, unlike the game object list in
				// Execute.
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
			return usedObject + ": " + Maki.SceneObjects.GetName(sceneObjectID);
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
