/*
 * Draws one random number between the minimum and maximum and applies it with the chosen operator
 * to the same variable key in every handler the variable settings select. useInt chooses whether
 * the draw uses ints or floats, and storeInt chooses whether the change goes to an int or a float
 * variable. All four combinations share StoreInt and StoreFloat, and the handler list is returned
 * to the pool afterwards.
 */
using Makinom.Schematics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Float Random", "Stores a random number between two defined numbers into a float or int variable.")]
	[NodeInfo("Value/Float")]
	public class FloatRandomNode : BaseSchematicNode {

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
		[EditorHelp("Is Int Variable", "Stores the value into an int variable.\nIf disabled, the value will be stored into a float variable.")]
		public bool storeInt = false;
		[EditorHelp("Use Int Values", "The random number will generate an int value.\nThe maximum value will be exclusive, i.e. the highest possible value is maximum - 1.")]
		public bool useInt = false;
		[EditorHelp("Minimum Value", "The lower limit of the random number.")]
		[EditorInfo(separator = true, titleLabel = "Minimum Value")]
		public SchematicFloat minValue = new SchematicFloat();
		[EditorHelp("Maximum Value", "The upper limit of the random number.")]
		[EditorInfo(separator = true, titleLabel = "Maximum Value")]
		public SchematicFloat maxValue = new SchematicFloat();

		public override void Execute(Schematic schematic) {
			// The key and handlers are resolved once, so every handler receives the same drawn
			// value under the same key.
			string tmpKey = this.variable.key.GetValue(schematic);
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);

			if(this.useInt) {
				// Both limits are cast to int first, truncating toward zero: min 1.9 and max 5.2
				// become Range(1, 5), and -1.5 becomes -1.
				int value = UnityWrapper.Range((int)this.minValue.GetValue(schematic), (int)this.maxValue.GetValue(schematic));
				if(this.storeInt) {
					this.StoreInt(tmpKey, value, handlers, schematic);
				} else {
					// The int result widens to float for the float variable.
					this.StoreFloat(tmpKey, value, handlers, schematic);
				}
			} else {
				float value = UnityWrapper.Range(this.minValue.GetValue(schematic), this.maxValue.GetValue(schematic));
				if(this.storeInt) {
					// A float draw stored into an int variable is truncated toward zero, so 3.8 is
					// stored as 3 and -0.6 as 0.
					this.StoreInt(tmpKey, (int)value, handlers, schematic);
				} else {
					this.StoreFloat(tmpKey, value, handlers, schematic);
				}
			}

			// Handlers go back to the pool only after every change has been made.
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		private void StoreFloat(string tmpKey, float tmpValue, List<VariableHandler> handlers, Schematic schematic) {
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeFloat(schematic, handlers[i], tmpKey, tmpValue, this.floatOperator);
			}
		}

		/// <summary>
		/// Same loop as StoreFloat but through ChangeInt, which still receives the float operator.
		/// </summary>
		private void StoreInt(string tmpKey, int tmpValue, List<VariableHandler> handlers, Schematic schematic) {
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeInt(schematic, handlers[i], tmpKey, tmpValue, this.floatOperator);
			}
		}

		public override string GetNodeDetails() {
			return this.variable + " " + this.floatOperator.ToString() + " " + this.minValue + " ~ " + this.maxValue;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
