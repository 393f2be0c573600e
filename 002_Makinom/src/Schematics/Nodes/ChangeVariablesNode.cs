/*
 * Applies every change configured in change through SetVariables, then always continues to next.
 * Which variables change and how is decided entirely by that setter.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;

	[EditorHelp("Change Variables", "Changes variables.", "")]
	[NodeInfo("Value/Variable")]
	public class ChangeVariablesNode : BaseSchematicNode {

		public SchematicVariableSetter change = new SchematicVariableSetter();

		#region Constructor

		public ChangeVariablesNode() : base() {}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			change.SetVariables(schematic);
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails() {
			return change.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}

		#endregion

	}

}
