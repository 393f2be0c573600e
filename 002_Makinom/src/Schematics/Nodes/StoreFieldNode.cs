/*
 * Reads a field or property, static or from a game object, and writes its value into a variable
 * with a Set operation. It then branches to next if at least one variable was written, otherwise
 * to nextFail. A Quaternion value is converted to euler angles so it fits a Vector3 variable. In
 * the same-object path each object's value goes to its own handler. In the single-object path one
 * value is copied to every handler. SetValue picks the typed change call and sets isSet.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;
	using System.Collections.Generic;
	
	using Makinom;
	using Makinom.Schematics;
	using Makinom.Behaviours;

	[EditorHelp("Store Field", "Stores the value of a field or property into a variable.\nSupports string, bool, int/float and Vector2/Vector3 values.\nIf a variable is changed, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Function")]
	public class StoreFieldNode : BaseSchematicCheckNode {

		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();

		[EditorHelp("Is Static", "A static field/property is used, i.e. it doesn't require a component attached to a game object.", "")]
		[EditorInfo(separator = true, titleLabel = "Function Settings")]
		public bool isStatic = false;
		public Reflection.SchematicGetFieldValue field = new Reflection.SchematicGetFieldValue();

		[EditorLayout("isStatic", false, endCheckGroup = true)]

		[EditorInfo(separator = true, titleLabel = "Field Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region Constructor

		public StoreFieldNode() : base() {}

		#endregion

		#region Node AST Info

		/// <summary>
		/// isStatic is taken from the data loaded by base.SetData, and only a non-static node
		/// rebuilds usedObject from "fieldObject". When "nextFail" is absent it copies "next", so
		/// success and failure lead to the same node.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("fieldObject") && !isStatic) {
				usedObject = new SchematicObjectSelection();
				usedObject.SetData(data.GetFile("fieldObject"));
			}
			if (!data.Contains<int>("nextFail"))
				data.Get<int>("next", ref nextFail);
		}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			// Becomes true only when SetValue stores a value of a supported type for some handler.
			bool isSet = false;

			//get what is currently used
			string tmpKey = variable.key.GetValue(schematic);

			if (isStatic) {
				// No target object is passed, and the static flag is set to true.
				object returnValue = field.GetValue(null, true, schematic);
				if (returnValue is Quaternion) {
					returnValue = ((Quaternion) returnValue).eulerAngles;
				}
				// A null or unsupported value skips the handlers entirely, which leads to
				// nextFail.
				if (returnValue is string || returnValue is bool || returnValue is int || returnValue is float || returnValue is Vector2 || returnValue is Vector3) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int j=0; j<handlers.Count; j++) {
						SetValue(schematic, tmpKey, handlers[j], returnValue, ref isSet);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}
			else { //not static
				// Each object's own value is read and stored in its own handler, and objects
				// without an ObjectVariablesComponent are skipped.
				if (variable.IsSameObject(usedObject)) {
					List<GameObject> targetObjects = usedObject.GetObjects(schematic);
					for (int i=0; i<targetObjects.Count; i++) {
						if (targetObjects[i] != null) {
							ObjectVariablesComponent ovc = targetObjects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (ovc != null) {
								object returnValue = field.GetValue(targetObjects[i], false, schematic);
								if (returnValue is Quaternion) {
									returnValue = ((Quaternion) returnValue).eulerAngles;
								}
								SetValue(schematic, tmpKey, ovc.Handler, returnValue, ref isSet);
							}
						}
					}
					Maki.Pooling.GameObjectLists.Add(targetObjects);
				}
				else {
					GameObject target = usedObject.GetObject(schematic);
					if (target != null) {
						// The value is read once and then written unchanged into every handler
						// from variable.GetHandlers.
						object returnValue = field.GetValue(target, false, schematic);
						if (returnValue is Quaternion) {
							returnValue = ((Quaternion) returnValue).eulerAngles;
						}
						if (returnValue is string || returnValue is bool || returnValue is int || returnValue is float || returnValue is Vector2 || returnValue is Vector3) {
							List<VariableHandler> handlers = variable.GetHandlers(schematic);
							for (int i=0; i<handlers.Count; i++) {
								SetValue(schematic, tmpKey, handlers[i], returnValue, ref isSet);
							}
							Maki.Pooling.VariableHandlerLists.Add(handlers);
						}
					}
				}
			}

			// A single successful write on any path is enough to take next.
			if (isSet)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// The branches are checked in order: string, bool, int, float, Vector2 and then Vector3,
		/// and each replaces the variable with Set. A Vector2 such as (1, 4) is widened to (1, 4,
		/// 0). Other types fall through without touching isSet, which is passed by ref so it
		/// accumulates across handlers.
		/// </summary>
		private void SetValue(Schematic schematic, string tmpKey, VariableHandler handler, object value, ref bool isSet) {
			if (value is string) {
				isSet = true;
				variable.ChangeString(schematic, handler, tmpKey, (string) value, StringOperator.Set, "");
			}
			else if (value is bool) {
				isSet = true;
				variable.ChangeBool(schematic, handler, tmpKey, (bool) value);
			}
			else if (value is int) {
				isSet = true;
				variable.ChangeInt(schematic, handler, tmpKey, (int) value, FloatOperator.Set);
			}
			else if (value is float) {
				isSet = true;
				variable.ChangeFloat(schematic, handler, tmpKey, (float) value, FloatOperator.Set);
			}
			else if (value is Vector2) {
				isSet = true;
				variable.ChangeVector3(schematic, handler, tmpKey, (Vector2) value, Vector3Operator.Set, false);
			}
			else if (value is Vector3) {
				isSet = true;
				variable.ChangeVector3(schematic, handler, tmpKey, (Vector3) value, Vector3Operator.Set, false);
			}
		}

		public override string GetNodeDetails() {
			return variable.ToString() + " = " + (isStatic ? "static " : usedObject.ToString() + " ") + field.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
