using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;
using UnityEngine.AI;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Store Sample Position
	/// </summary>
	/// <remarks>
	/// Stores the closest position on a NavMesh within a defined range of a source position into a Vector3 variable.
	/// If a point was found, 'Success' will be executed, otherwise 'Failed'.
	/// </remarks>
	[EditorHelp("Store Sample Position", "Stores the closest position on a NavMesh within a defined range of a source position into a Vector3 variable.\nIf a point was found, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshStoreSamplePositionNode : BaseSchematicCheckNode
	{
		#region Serialized Properties
		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		/// <summary>
		/// Defines how the variable will be changed:
		/// - Add: Adds the value to the current value of the variable.
		/// - Sub: Subtracts the value from the current value of the variable.
		/// - Set: Sets the current variable value to the value.
		/// - Cross: The cross product of the current value (left hand side) and the defined value (right hand side).
		/// - Min: A new vector created of the smallest values of the current value and the defined value.
		/// - Max: A new vector created of the largest values of the current value and the defined value.
		/// - Scale: Multiplies each component of the current value by the same component of the defined value.
		/// - Project: Projects the current value using the defined value as 'onNormal'.
		/// - Reflect: Reflects the current value using the defined value as 'inNormal.
		/// More information on Vector3 operations can be found in the Unity documentation.
		/// </summary>
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
		[EditorInfo(separator = true)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;
		/// <summary>
		/// The Vector3 value will be normalized after the operation.
		/// </summary>
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool vector3Normalize = false;
		[EditorInfo(separator = true, titleLabel = "Source Position")]
		public SchematicVector3 sourcePosition = new SchematicVector3();
		/// <summary>
		/// The maximum distance from the source position.
		/// </summary>
		[EditorHelp("Maximum Distance", "The maximum distance from the source position.", "")]
		[EditorInfo(separator = true, titleLabel = "Maximum Distance")]
		public SchematicFloat maxDistance = new SchematicFloat(typeof(SchematicFloat_InfinityType));
		/// <summary>
		/// The value that will be used.
		/// </summary>
		[EditorHelp("Value", "The value that will be used.", "")]
		[EditorInfo(separator = true, titleLabel = "Area Mask")]
		public SchematicFloat areaMask = new SchematicFloat(-1.0f);

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			bool success = false;
			NavMeshHit hit;
			if (NavMesh.SamplePosition(sourcePosition.GetValue(schematic), out hit, maxDistance.GetValue(schematic), (int)areaMask.GetValue(schematic)))
			{
				success = true;
				string key = variable.key.GetValue(schematic);
				List<VariableHandler> handlers = variable.GetHandlers(schematic);
				for (int i = 0; i < handlers.Count; i++)
				{
					variable.ChangeVector3(schematic, handlers[i], key, hit.position, vector3Operator, vector3Normalize);
				}

				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}

			if (success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return variable + " " + vector3Operator + " from " + sourcePosition;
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
