/*
 * Describes one change to a variable and applies it to one or more variable handlers. The public
 * Change asks the FormulaVariableSet whether it targets a single handler. If not, it fills a
 * pooled list with every target handler, which it borrows or reuses, and changes each one in turn.
 * The private Change reads the removal and type settings and calls the matching typed change on
 * the FormulaVariableSet. The field values are evaluated there, once for each handler.
 */
using System.Collections.Generic;

namespace Makinom.Formulas {
	public class FormulaChangeVariableBase : BaseData {
		[EditorHelp("String Value", "Define the value the variable will be set to.")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", VariableType.String, autoInit = true)]
		public FormulaString stringValue;

		/// <summary>
		/// Used only by the Replace and ReplaceAll string operators. If it is null, an empty string
		/// is passed.
		/// </summary>
		[EditorHelp("Replace Value", "Define the text the 'String Value' text will be replaced with.")]
		[EditorLayout(new string[] { "stringOperator", "stringOperator" }, new object[] {
			StringOperator.Replace,
			StringOperator.ReplaceAll
		}, needed = Needed.One, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public FormulaString stringValue2;

		[EditorInfo(separator = true, titleLabel = "Bool Value")]
		[EditorLayout("type", VariableType.Bool, endCheckGroup = true, autoInit = true)]
		public FormulaBool boolValue;

		/// <summary>
		/// Shared by the Int, Float and AxisVector3 types. For Int it is truncated before use.
		/// </summary>
		[EditorHelp("Float Value", "The value that will be used to change the variable.")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FormulaFloat floatValue;

		[EditorInfo(separator = true, titleLabel = "Vector3 Value")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FormulaVector3 vector3Value;
		/// <summary>
		/// Holds the key and decides which variable handlers are targeted. It also performs the
		/// actual change or removal.
		/// </summary>
		public FormulaVariableSet variable = new FormulaVariableSet();

		[EditorHelp("Remove", "The variable will be removed.\n" +
			"When removing from a list, the list change type 'Add' will remove the whole list instead of a single index.\n" +
			"When removing from a list, the list change type 'Insert' will remove the defined index.")]
		[EditorInfo(separator = true)]
		public bool remove = false;

		[EditorHelp("Type", "Select the type of the variable that will be removed:\n" +
			"- All: All types will be removed.\n" +
			"- String: A string variable will be removed.\n" +
			"- Bool: A bool variable will be removed.\n" +
			"- Int: An int variable will be removed.\n" +
			"- Float: A float variable will be removed.\n" +
			"- Vector3: A Vector3 variable will be removed.")]
		[EditorLayout("remove", true)]
		public VariableRemoveType removeType = VariableRemoveType.All;

		[EditorHelp("Type", "Select the type of the variable:\n" +
			"- String: A string variable.\n" +
			"- Bool: A bool variable.\n" +
			"- Int: An int variable.\n" +
			"- Float: A float variable.\n" +
			"- Vector3: A Vector3 variable.\n" +
			"- Axis Vector3: A single axis of a Vector3 variable.")]
		[EditorLayout(elseCheckGroup = true)]
		public VariableType type = VariableType.String;

		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.")]
		[EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
		public AxisType axisType = AxisType.X;

		[EditorHelp("Operator", "Defines how the variable will be changed:\n" +
			"- Set: Uses the text as new value.\n" +
			"- Append Front: Adds the text in front of the current value.\n" +
			"- Append Back: Adds the text at the end of the current value.\n" +
			"- Replace: Replaces the first occurance of the text in the current value with another text.\n" +
			"- Replace All: Replaces all occurances of the text in the current value with another text.")]
		public StringOperator stringOperator = StringOperator.Set;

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
		[EditorLayout(new string[] { "type", "type", "type" }, new object[] {
			VariableType.Int,
			VariableType.Float,
			VariableType.AxisVector3
		}, needed = Needed.One)]
		public FloatOperator floatOperator = FloatOperator.Set;

		[EditorHelp("Operator", "Defines how the variable will be changed:\n" +
			"- Add: Adds the value to the current value of the variable.\n" +
			"- Sub: Subtracts the value from the current value of the variable.\n" +
			"- Set: Sets the current variable value to the value.\n" +
			"- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n" +
			"- Min: A new vector created of the smallest values of the current value and the defined value.\n" +
			"- Max: A new vector created of the largest values of the current value and the defined value.\n" +
			"- Scale: Multiplies each component of the current value by the same component of the defined value.\n" +
			"- Project: Projects the current value using the defined value as 'onNormal'.\n" +
			"- Reflect: Reflects the current value using the defined value as 'inNormal.\n" +
			"More information on Vector3 operations can be found in the Unity documentation.")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", VariableType.Vector3)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;

		/// <summary>
		/// Only passed on for the Vector3 type.
		/// </summary>
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
		public bool normalize = false;

		
		public FormulaChangeVariableBase () : base()
		{
		}

		
		/// <summary>
		/// handlers is owned by the caller, so it can be reused across several changes. It is taken
		/// from the pool only when it is null, and cleared when it still holds handlers from an
		/// earlier change so those are not changed again. The single-handler path never touches the
		/// list.
		/// </summary>
		public void Change (FormulaCall call, ref List<VariableHandler> handlers)
		{
			// single handler, can be used directly
			if (variable.IsSingleHandler) {
				Change(variable.GetFirstHandler(call), call);
			} else { // multiple handlers
				// create the list with the VariableHandlers for automatic multi variable changing.
				if (handlers == null) {
					handlers = Maki.Pooling.VariableHandlerLists.Get();
				}
				else if (handlers.Count > 0) {
					handlers.Clear();
				}
				// get all handlers
				variable.GetHandlers(call, handlers);
				// change value on every handler
				for (int index = 0; index < handlers.Count; index++) {
					Change(handlers[index], call);
				}
			}
		}
		
		/// <summary>
		/// Skips a null handler. The key is evaluated again for each handler, so a multi-handler
		/// change can write to different keys if the key formula depends on call.
		/// </summary>
		private void Change (VariableHandler handler, FormulaCall call)
		{
			if (handler != null) {
				// remove
				if (remove) {
					variable.Remove(call, handler, variable.key.GetValue(call), removeType);
				}
				// string
				else if (type == VariableType.String) {
					// stringValue2 only matters for the replace operators. For the other operators
					// it is still evaluated whenever it is set.
					variable.ChangeString(call, handler, variable.key.GetValue(call), stringValue.GetValue(call), stringOperator, (stringValue2 != null?stringValue2.GetValue(call):""));
				} else if (VariableType.Bool == type) {
					variable.ChangeBool(call, handler, variable.key.GetValue(call), boolValue.GetValue(call));
				} else if (VariableType.Int == type) {
					// The value is cast to int, so 3.9 becomes 3 and -3.9 becomes -3 before the
					// operator is applied.
					variable.ChangeInt(call, handler, variable.key.GetValue(call), (int) floatValue.GetValue(call), floatOperator);
				} else if (VariableType.Float == type) {
					variable.ChangeFloat(call, handler, variable.key.GetValue(call), floatValue.GetValue(call), floatOperator);
				} else if (VariableType.Vector3 == type) {
					variable.ChangeVector3(call, handler, variable.key.GetValue(call), vector3Value.GetValue(call), vector3Operator, normalize);
				} else if (VariableType.AxisVector3 == type) {
					variable.ChangeAxisVector3(call, handler, axisType, variable.key.GetValue(call), floatValue.GetValue(call), floatOperator);
				}
			}
		}
		
		/// <summary>
		/// The string text leaves out the replacement value, and the axis case writes the axis
		/// after a dot.
		/// </summary>
		public override string ToString ()
		{
			// remove
			if (remove) {
				return "Remove " + variable;
			}
			// string
			else if (type == VariableType.String) {
				return variable + " " + stringOperator + " " + stringValue;
			} else if (VariableType.Bool == type) {
				return variable + " = " + boolValue;
			} else if (VariableType.Int == type) {
				return variable + " " + floatOperator + " " + floatValue;
			} else if (VariableType.Float == type) {
				return variable + " " + floatOperator + " " + floatValue;
			} else if (VariableType.Vector3 == type) {
				return variable + " " + vector3Operator + " " + vector3Value;
			} else if (VariableType.AxisVector3 == type) {
				return variable + "." + axisType + " " + floatOperator + " " + floatValue;
			}
			return "";
		}
	}
}
