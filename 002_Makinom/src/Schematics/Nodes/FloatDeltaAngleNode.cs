/*
 * Finds the shortest signed turn in degrees from the current angle to the target angle with
 * Mathf.DeltaAngle. It applies that turn with the chosen operator to the variable in every
 * selected handler, then returns the handler list to the pool.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Float Delta Angle", "Calculates the shortest difference between two angles and stores it into a float variable.")]
	[NodeInfo("Value/Float")]
	public class FloatDeltaAngleNode : BaseSchematicNode {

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
		[EditorHelp("Current Angle", "The current angle value.")]
		[EditorInfo(separator = true, titleLabel = "Current Angle")]
		public SchematicFloat current = new SchematicFloat();
		[EditorHelp("Target Angle", "The target angle value.")]
		[EditorInfo(separator = true, titleLabel = "Target Angle")]
		public SchematicFloat target = new SchematicFloat();

		public override void Execute(Schematic schematic) {
			string key = this.variable.key.GetValue(schematic);
			// Angles are in degrees, unlike the radians produced by Float Atan2. The result lies
			// between -180 and 180 and is positive when the target lies ahead of the current
			// angle. Example: current 350, target 10 gives 20 rather than -340; current 10, target
			// 350 gives -20.
			float value = Mathf.DeltaAngle(this.current.GetValue(schematic), this.target.GetValue(schematic));

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			// The same difference is applied to every handler under one key.
			for(int i = 0; i < handlers.Count; i++) {
				this.variable.ChangeFloat(schematic, handlers[i], key, value, this.floatOperator);
			}

			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails() {
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.current + " - " + this.target;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
