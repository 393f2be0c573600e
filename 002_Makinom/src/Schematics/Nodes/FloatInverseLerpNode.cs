/*
 * Finds where a value lies between a start and an end value, as a fraction, with
 * Mathf.InverseLerp. The fraction is applied with the chosen operator to the variable in every
 * selected handler, and the handler list is pooled afterwards.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Float Inverse Lerp", "Calculates the Lerp parameter between two values and stores it into a float variable.")]
	[NodeInfo("Value/Float")]
	public class FloatInverseLerpNode : BaseSchematicNode {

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
		[EditorHelp("From Value", "The start value.")]
		[EditorInfo(separator = true, titleLabel = "From Value")]
		public SchematicFloat fromValue = new SchematicFloat();
		[EditorHelp("To Value", "The end value.")]
		[EditorInfo(separator = true, titleLabel = "To Value")]
		public SchematicFloat toValue = new SchematicFloat();
		[EditorHelp("Value", "The value that is used.")]
		[EditorInfo(separator = true, titleLabel = "Value")]
		public SchematicFloat value = new SchematicFloat();

		public override void Execute(Schematic schematic) {
			string key = this.variable.key.GetValue(schematic);
			// The result is (value - from) / (to - from), limited to 0..1. Example: from 10, to
			// 20, value 15 gives 0.5; value 25 gives 1 and value 5 gives 0. Reversed limits also
			// work: from 20, to 10, value 12 gives 0.8. Equal from and to give 0.
			float value = Mathf.InverseLerp(this.fromValue.GetValue(schematic), this.toValue.GetValue(schematic), this.value.GetValue(schematic));

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			// Every handler receives the same fraction under the key resolved once above.
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeFloat(schematic, handlers[i], key, value, this.floatOperator);
			}

			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails() {
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.fromValue + ", " + this.toValue + ", " + this.value;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
