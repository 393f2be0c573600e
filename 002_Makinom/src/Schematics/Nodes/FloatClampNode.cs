/*
 * Limits an input value to the range between a minimum and maximum with Mathf.Clamp. The result is
 * applied with the chosen operator to the variable in each selected handler, and the handler list
 * is pooled afterwards.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Float Clamp", "Clamps a float value between a minimum and maximum and stores it into a float variable.")]
	[NodeInfo("Value/Float")]
	public class FloatClampNode : BaseSchematicNode {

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
		[EditorHelp("Value", "The value that will be clamped.")]
		[EditorInfo(separator = true, titleLabel = "Value")]
		public SchematicFloat value = new SchematicFloat();
		[EditorHelp("Minimum Value", "The minimum value (lower limit) the value can have.")]
		[EditorInfo(separator = true, titleLabel = "Minimum Value")]
		public SchematicFloat minimum = new SchematicFloat();
		[EditorHelp("Maximum Value", "The maximum value (upper limit) the value can have.")]
		[EditorInfo(separator = true, titleLabel = "Maximum Value")]
		public SchematicFloat maximum = new SchematicFloat();

		public override void Execute(Schematic schematic) {
			string key = this.variable.key.GetValue(schematic);
			// All three inputs are evaluated on each run. With minimum 0 and maximum 10, 12
			// becomes 10, -3 becomes 0 and 4 stays 4. The operator uses the clamped result, so
			// with Add the variable grows by the clamped amount, not the raw value.
			float value = Mathf.Clamp(this.value.GetValue(schematic), this.minimum.GetValue(schematic), this.maximum.GetValue(schematic));

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			// Every handler receives the same value under the key resolved once above.
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeFloat(schematic, handlers[i], key, value, this.floatOperator);
			}

			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails() {
			// Editor summary, for example "<variable> Set <value> (<min> - <max>)".
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.value + " (" + this.minimum + " - " + this.maximum + ")";
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
