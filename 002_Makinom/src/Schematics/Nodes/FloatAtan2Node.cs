/*
 * Computes the angle in radians of the point (X, Y) with Mathf.Atan2. It applies that angle with
 * the chosen operator to the variable in every selected handler, then returns the handler list to
 * the pool.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Float Atan2", "Store the angle in radians whose Tan is Y/X into a float variable.")]
	[NodeInfo("Value/Float")]
	public class FloatAtan2Node : BaseSchematicNode {

		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		[EditorHelp("Operator", "Defines how the variable will be changed:\n" +
			"- Add: Adds the value to the current value of the variable.\n" +
			"- Sub: Subtracts the value from the current value of the variable.\n" +
			"- Multiply: Multiplies the current value of the variable with the value.\n" +
			"- Divide: Divides the current value of the variable by the value.\n" +
			"- Modulo: Uses the modulo operator, current value of the variable % the value.\n" +
			"- Power Of: The current variable value to the power of the value.\n" +
			"- Log: The current variable value is used in a logarithmic calculation with the value as base.\n" +
			"- Set: Sets the current variable value to the value.")]
		[EditorInfo(separator = true)]
		public FloatOperator floatOperator = FloatOperator.Set;
		[EditorHelp("Y Value", "The y value.")]
		[EditorInfo(separator = true, titleLabel = "Y Value")]
		public SchematicFloat valueY = new SchematicFloat();
		[EditorHelp("X Value", "The x value.")]
		[EditorInfo(separator = true, titleLabel = "X Value")]
		public SchematicFloat valueX = new SchematicFloat();

		public override void Execute(Schematic schematic) {
			string key = this.variable.key.GetValue(schematic);
			// Y is passed first, as Mathf.Atan2 expects. The result lies between -π and π, and the
			// signs of both inputs pick the quadrant. Y 1, X 1 gives about 0.785 (π/4); Y 1, X -1
			// gives about 2.356; Y 1, X 0 gives π/2.
			float value = Mathf.Atan2(this.valueY.GetValue(schematic), this.valueX.GetValue(schematic));

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			// Every handler receives the same computed value under the key resolved once above.
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeFloat(schematic, handlers[i], key, value, this.floatOperator);
			}

			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Editor summary shows the inputs as "Y / X", matching the argument order.
		/// </summary>
		public override string GetNodeDetails() {
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.valueY + " / " + this.valueX;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
