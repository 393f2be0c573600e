using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Store Nearest Path Point
	/// </summary>
	/// <remarks>
	/// Stores the nearest position of a path to a selected game object into a Vector3 variable.
	/// </remarks>
	[EditorHelp("Store Nearest Path Point", "Stores the nearest position of a path to a selected game object into a Vector3 variable.", "")]
	[NodeInfo("Movement/Waypoint Path")]
	public class StoreNearestPathPointNode : BaseSchematicNode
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
		[EditorInfo(separator = true, titleLabel = "Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The game object that has the 'Waypoint Path' component attached.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Path Object", label = "The game object that has the 'Waypoint Path' component attached.")]
		public SchematicObjectSelection pathObject = new SchematicObjectSelection();
		/// <summary>
		/// Select the scope of the path component that will be used:
		/// - In Object: A path component attached to the game object.
		/// - In Children: A path component attached to the game object or any child object.
		/// - In Parent: A path component attached to the game object or any parent object.
		/// - From Root: A path component attached to the game object's root or any child object (from the root).
		/// </summary>
		[EditorHelp("Scope", "Select the scope of the path component that will be used:\n- In Object: A path component attached to the game object.\n- In Children: A path component attached to the game object or any child object.\n- In Parent: A path component attached to the game object or any parent object.\n- From Root: A path component attached to the game object's root or any child object (from the root).", "")]
		public ComponentScopeSingle scope = ComponentScopeSingle.InChildren;

		#endregion
		#region Data Loading
		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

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
			WaypointPathComponent path = pathObject.GetFirstComponent<WaypointPathComponent>(schematic, scope);
			if (path != null)
			{
				string key = variable.key.GetValue(schematic);
				if (variable.IsSameObject(usedObject))
				{
					System.Collections.Generic.List<GameObject> objlist = usedObject.GetObjects(schematic);
					for (int i = 0; i < objlist.Count; i++)
					{
						if (objlist[i] != null)
						{
							ObjectVariablesComponent variables = objlist[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (variables != null)
							{
								variable.ChangeVector3(schematic, variables.Handler, key, path.FindNearestPosition(objlist[i].transform.position), vector3Operator, vector3Normalize);
							}
						}
					}

					Maki.Pooling.GameObjectLists.Add(objlist);
				}
				else
				{
					GameObject gameobj = usedObject.GetObject(schematic);
					if (gameobj != null)
					{
						System.Collections.Generic.List<VariableHandler> handlers = variable.GetHandlers(schematic);
						for (int i = 0; i < handlers.Count; i++)
						{
							variable.ChangeVector3(schematic, handlers[i], key, path.FindNearestPosition(gameobj.transform.position), vector3Operator, vector3Normalize);
						}

						Maki.Pooling.VariableHandlerLists.Add(handlers);
					}
				}
			}

			schematic.NodeFinished(next);
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + pathObject;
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
