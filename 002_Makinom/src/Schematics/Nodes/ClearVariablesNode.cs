/*
 * Calls Clear on every variable handler the origin setting resolves to, then continues to next. An
 * empty handler list clears nothing, and the node still continues.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;
	using System.Collections.Generic;

	[EditorHelp("Clear Variables", "Removes all variables and variable lists.", "")]
	[NodeInfo("Value/Variable")]
	public class ClearVariablesNode : BaseSchematicNode {

		public SchematicVariableOrigin variable = new SchematicVariableOrigin();

		#region Constructor

		public ClearVariablesNode() : base() {}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			// Each resolved handler is cleared as a whole, removing both single variables and
			// variable lists.
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for (int i=0; i<handlers.Count; i++) {
				handlers[i].Clear();
			}
			// The list goes back to the pool only after the loop has finished with it.
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails() {
			return variable.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
