/*
 * Reads a rigidbody's velocity through ComponentHelper.GetRigidbodyVelocity and combines it into a
 * Vector3 variable with the chosen operator, then always continues to next. Execute takes one of
 * two paths. When the variable lives on the same objects that are selected, each object's own
 * variable handler receives that object's own velocity. Otherwise the velocity of a single object
 * is written into every handler the variable setting yields. Every list taken from usedObject or
 * variable is added back to Maki.Pooling once the loop is done.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;
	using System.Collections.Generic;
	using Makinom.Behaviours;

	[EditorHelp("Rigidbody Store Velocity", "Stores the velocity of a 'Rigidbody' (or 'Rigidbody2D') into a Vector3 variable.\nIf no rigidbody is found, stores a zero Vector (0, 0, 0) into the variable.", "")]
	[NodeInfo("Game Object/Rigidbody")]
	public class RigidbodyStoreVelocityNode : BaseSchematicNode {

		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();

		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
		[EditorInfo(separator = true)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;

		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool normalize = false;

		[EditorInfo(separator = true, titleLabel = "Rigidbody Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region Constructor

		public RigidbodyStoreVelocityNode() : base() {}

		#endregion

		#region Node AST Info

		/// <summary>
		/// An entry named "rigidbodyObject" is loaded into usedObject after base.SetData, so it is
		/// applied last when present.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("rigidbodyObject")) {
				usedObject.SetData(data.GetFile("rigidbodyObject"));
			}
		}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			//get what is currently used
			string tmpKey = variable.key.GetValue(schematic);

			// In the same-object case, three selected objects each store their own velocity, not
			// one shared value.
			if (variable.IsSameObject(usedObject)) {
				List<GameObject> targetObjects = usedObject.GetObjects(schematic);
				for (int i=0; i<targetObjects.Count; i++) {
					if (targetObjects[i] != null) {
						// Objects with no ObjectVariablesComponent on themselves or their children
						// are skipped, so nothing is stored for them.
						ObjectVariablesComponent ovc = targetObjects[i].GetComponentInChildren<ObjectVariablesComponent>();
						if (ovc != null) {
							variable.ChangeVector3(schematic, ovc.Handler, tmpKey, ComponentHelper.GetRigidbodyVelocity(targetObjects[i]), vector3Operator, normalize);
						}
					}
				}
				// The list is handed to the pool here, so it is not read again after this point.
				Maki.Pooling.GameObjectLists.Add(targetObjects);
			}
			else {
				// Only one object is read on this path, and its single velocity goes to every
				// handler.
				GameObject target = usedObject.GetObject(schematic);
				if (target != null) {
					Vector3 rigidbodyVelocity = ComponentHelper.GetRigidbodyVelocity(target);
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i=0; i<handlers.Count; i++) {
						variable.ChangeVector3(schematic, handlers[i], tmpKey, rigidbodyVelocity, vector3Operator, normalize);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}
			// Runs whether or not any variable was changed, because this node has no fail path.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails() {
			return variable.ToString() + " " + vector3Operator.ToString() + " " + usedObject.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}

		#endregion

	}

}
