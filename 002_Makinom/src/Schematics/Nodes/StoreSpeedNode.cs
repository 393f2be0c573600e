using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Stores the vertical or horizontal speed of a game object in a variable.
	/// </summary>
	[EditorHelp("Store Speed", "Store the horizontal or vertical movement speed of an object into a float variable.", "")]
	[NodeInfo("Movement/Movement")]
	public class StoreSpeedNode : BaseSchematicNode
	{
		/// <summary>
		/// The variable name and scope.
		/// </summary>
		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		/// <summary>
		/// The used operation in value calulcation.
		/// </summary>
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
		[EditorInfo(separator = true)]
		public FloatOperator floatOperator = FloatOperator.Set;
		/// <summary>
		/// The object that will be checked.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// If the horizontal speed or vertical speed will be checked.
		/// </summary>
		[EditorHelp("Movement", "Select if the horizontal or vertical speed will be checked.", "")]
		[EditorInfo(separator = true)]
		public ColumnFill speedType = ColumnFill.Horizontal;

		/// <summary>
		/// Set the data of this node, e.g. the next nodes.
		/// </summary>
		/// <param name="data">The object's data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("checkObject"))
			{
				usedObject.SetData(data.GetFile("checkObject"));
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic instance this node belongs to.</param>
		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);

			// game object + variable
			if (variable.IsSameObject(usedObject))
			{
				List<GameObject> objects = usedObject.GetObjects(schematic);

				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						ObjectChanges oc = ComponentHelper.Get<ObjectChanges>(objects[i]);

						if (oc != null)
						{
							float speed = ColumnFill.Horizontal == speedType ? oc.HorizontalSpeed : oc.VerticalSpeed;

							ObjectVariablesComponent ovc = objects[i].GetComponentInChildren<ObjectVariablesComponent>();

							if (ovc != null)
							{
								variable.ChangeFloat(schematic, ovc.Handler, key, speed, floatOperator);
							}
						}
					}
				}

				Maki.Pooling.GameObjectLists.Add(objects);
			}
			// game object
			else
			{
				GameObject fo = usedObject.GetObject(schematic);

				if (fo != null)
				{
					List<VariableHandler> handlers = variable.GetHandlers(schematic);

					ObjectChanges oc = ComponentHelper.Get<ObjectChanges>(fo);

					if (oc != null)
					{
						float speed = ColumnFill.Horizontal == speedType ? oc.HorizontalSpeed : oc.VerticalSpeed;

						for (int i = 0; i < handlers.Count; i++)
						{
							variable.ChangeFloat(schematic, handlers[i], key, speed, floatOperator);
						}
					}

					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + speedType + " " + floatOperator + " " + variable;
		}

		public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
