/*
 * Checks whether a variable of the chosen type exists under the resolved key in any handler the
 * variable setting yields. It branches to next if one is found and to nextFail if none is. With
 * isList on, the search runs in each handler's variable lists instead of its single values.
 */
namespace Makinom.Schematics.Nodes {
	using System;
	using UnityEngine;
	using System.Collections.Generic;

	[EditorHelp("Variable Exists", "Checks if a variable exists (i.e it has been set).\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class VariableExistsNode : BaseSchematicCheckNode {

		public SchematicVariable variable = new SchematicVariable();

		[EditorHelp("Is List", "Checks if a variable list exists.", "")]
		public bool isList = false;

		[EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An integer variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
		public VariableType type = VariableType.String;

		#region Constructor

		public VariableExistsNode() : base() {}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			// Both branches return the handler list to the pool, but only after DoCheck has
			// finished with it.
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			if (DoCheck(variable.key.GetValue(schematic), handlers)) {
				Maki.Pooling.VariableHandlerLists.Add(handlers);
				schematic.NodeFinished(next);
			}
			else {
				Maki.Pooling.VariableHandlerLists.Add(handlers);
				schematic.NodeFinished(nextFail);
			}
		}

		//executes the check
		private bool DoCheck(string key, List<VariableHandler> handlers) {
			// Stops at the first match, and an empty handler list gives false. HasLists is tested
			// first, so handlers without lists are passed over rather than searched.
			for (int i=0; i<handlers.Count; i++) {
				if (isList) { //list
					if (handlers[i].HasLists && handlers[i].Lists.KeyExists(key, type)) {
						return true;
					}
				}
				else { //single
					if (handlers[i].KeyExists(key, type)) {
						return true;
					}
				}
			}
			return false;
		}

		public override string GetNodeDetails() {
			return type.ToString() + " " + variable.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
