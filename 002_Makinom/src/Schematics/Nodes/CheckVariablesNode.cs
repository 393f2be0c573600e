/*
 * Branches on a variable condition: a true result from condition.CheckVariables leads to next,
 * which is Success, and a false one leads to nextFail, which is Failed. Exactly one of the two
 * paths is taken on each run, and the node writes no variables itself.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;

	[EditorHelp("Check Variables", "Checks if variables have certain values.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class CheckVariablesNode : BaseSchematicCheckNode {

		public SchematicVariableCondition condition = new SchematicVariableCondition();

		#region Constructor

		public CheckVariablesNode() : base() {}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			if (condition.CheckVariables(schematic))
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		public override string GetNodeDetails() {
			return condition.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
