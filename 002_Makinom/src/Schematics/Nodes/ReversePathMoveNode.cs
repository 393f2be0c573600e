using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Reverse Path Move
	/// </summary>
	/// <remarks>
	/// Reverses a game object's move direction while following the path of a 'Waypoint Path' component.
	/// E.g.: If the game object currently moves from lowest to highest path point index, it will reverse direction and move from highest to lowest path point index.
	/// </remarks>
	[EditorHelp("Reverse Path Move", "Reverses a game object's move direction while following the path of a 'Waypoint Path' component.\nE.g.: If the game object currently moves from lowest to highest path point index, it will reverse direction and move from highest to lowest path point index.", "")]
	[NodeInfo("Movement/Waypoint Path")]
	public class ReversePathMoveNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The time in seconds between moving two objects.
		/// Only used if greater than 0 and more than one object will be moved.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		/// <summary>
		/// Wait for all objects to start following the path before executing the next node.
		/// If disabled, the next node will execute immediately while this node continues.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start following the path before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		private List<GameObject> list;
		private int index = 0;
		private float tmpTimeBetween = 0;

		#region Data Loading
		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<float>("timeBetween"))
			{
				float timeBetween = 0;
				data.Get<float>("timeBetween", ref timeBetween);
				timeBetweenValue = new SchematicFloat(timeBetween);
			}
			if (data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			index = 0;
			list = null;
			// get the objects to be moved
			if (list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);
			if (list.Count > 0)
			{
				// save the current variables for the following moves in case they are changed after the first element is moved
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);

				Continue(schematic);
				// don't wait until all objects got the new state (i.e. immediately execute the next node)
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;

				schematic.NodeFinished(next);
			}
		}

		/// <inheritdoc/>
		public override void Continue(Schematic schematic)
		{
			if (list[index] != null)
			{
				// get the mover component attached to the object
				WaypointPathMover mover = ComponentHelper.Get<WaypointPathMover>(list[index]);
				if (mover != null)
				{
					mover.Reverse = !(mover.Reverse);
				}
			}

			index++;
			if (index < list.Count)
			{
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

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		/// <inheritdoc/>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
