/*
 * Calls a configured method, either static or on a game object, and writes its return value into a
 * variable with a Set operation. It then branches to next when at least one variable was written
 * and to nextFail otherwise. A Quaternion result is first turned into its euler angles, so it can
 * be stored as a Vector3. Execute has three paths: static, same-object, where each object feeds
 * its own handler, and single-object, where one result goes to every handler. SetValue does the
 * type dispatch and raises the shared isSet flag.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;
	using System.Collections.Generic;
	
	using Makinom;
	using Makinom.Schematics;
	using Makinom.Behaviours;

	[EditorHelp("Store Function Result", "Stores the return value of a function into a variable.\nSupports string, bool, int/float and Vector2/Vector3 return values.\nIf a variable is changed, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Function")]
	public class StoreFunctionResultNode : BaseSchematicCheckNode {

		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();

		[EditorHelp("Is Static", "A static function is called, i.e. it doesn't require a component attached to a game object.", "")]
		[EditorInfo(titleLabel = "Function Settings")]
		public bool isStatic = false;
		public Reflection.SchematicCallFunction method = new Reflection.SchematicCallFunction();

		[EditorLayout("isStatic", false, endCheckGroup = true)]

		[EditorInfo(separator = true, titleLabel = "Function Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region Constructor

		public StoreFunctionResultNode() : base() {}

		#endregion

		#region Node AST Info

		/// <summary>
		/// isStatic is read after base.SetData, so the loaded value decides whether
		/// "functionObject" replaces usedObject with a fresh selection. Without a "nextFail" entry,
		/// nextFail takes the value of "next", so both outcomes lead to the same node.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("functionObject") && !isStatic) {
				usedObject = new SchematicObjectSelection();
				usedObject.SetData(data.GetFile("functionObject"));
			}
			if (!data.Contains<int>("nextFail"))
				data.Get<int>("next", ref nextFail);
		}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			// Stays false unless SetValue receives a value of a supported type.
			bool isSet = false;

			//get what is currently used
			string tmpKey = variable.key.GetValue(schematic);

			if (isStatic) {
				// No target object is passed, and the static flag is set to true.
				object returnValue = method.GetReturnValue(null, schematic, true);
				if (returnValue is Quaternion) {
					returnValue = ((Quaternion) returnValue).eulerAngles;
				}
				// Any other result, including null, skips the handlers and ends in nextFail.
				if (returnValue is string || returnValue is bool || returnValue is int || returnValue is float || returnValue is Vector2 || returnValue is Vector3) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int j=0; j<handlers.Count; j++) {
						SetValue(schematic, tmpKey, handlers[j], returnValue, ref isSet);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}
			else { //not static
				// The method is called once per object here, so two objects returning 3 and 5
				// store 3 and 5 in their own variables. No type check comes first because SetValue
				// ignores unsupported values.
				if (variable.IsSameObject(usedObject)) {
					List<GameObject> targetObjects = usedObject.GetObjects(schematic);
					for (int i=0; i<targetObjects.Count; i++) {
						if (targetObjects[i] != null) {
							ObjectVariablesComponent ovc = targetObjects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (ovc != null) {
								object returnValue = method.GetReturnValue(targetObjects[i], schematic, false);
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
						object returnValue = method.GetReturnValue(target, schematic, false);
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

			if (isSet)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		/// <summary>
		/// Tests the runtime type in a fixed order and writes with Set, replacing the old value.
		/// Unsupported types leave isSet untouched. A Vector2 becomes a Vector3 with z set to 0, so
		/// (2, 3) is stored as (2, 3, 0). Since isSet is passed by ref, one success among many
		/// handlers is enough to reach next.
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
			return variable.ToString() + " = " + (isStatic ? "static " : usedObject.ToString() + " ") + method.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
