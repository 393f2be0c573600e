/*
 * Holds the settings for one typed check of a variable and runs that check against a single
 * variable handler. Loading calls SetData, which converts older saved data into the shared
 * FormulaValueCheck. Check then evaluates the configured formula values and passes them, with the
 * flags, to the matching typed check on the FormulaVariableGet it is given. ToString gives the
 * short text shown in the editor.
 */
namespace Makinom.Formulas {
	public class FormulaCheckVariableBase : BaseData {
		/// <summary>
		/// Shared by the Int, Float, AxisVector3 and Vector3 types: value and value2 are the
		/// bounds, or the distance for Vector3, and type selects the comparison.
		/// </summary>
		[EditorHelp("Check Type", "The check is valid if the current value is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the current value is between two defined values, including the values.\n" +
			"Range exclusive checks if the current value is between two defined values, excluding the values.\n" +
			"Approximately checks if the current value is similar to the defined value.\n" +
			"Vector3 uses the distance between the current Vector3 value and the defined Vector3 value.")]
		[EditorLayout(new string[] { "type", "type", "type", "type" }, new object[] {
			VariableType.Int,
			VariableType.Float,
			VariableType.AxisVector3,
			VariableType.Vector3
		}, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public FormulaValueCheck check;

		/// <summary>
		/// Only used for the Vector3 type, as the position that check's distance is measured
		/// against.
		/// </summary>
		[EditorInfo(titleLabel = "Vector3 Value")]
		[EditorLayout("type", VariableType.Vector3, endCheckGroup = true, autoInit = true)]
		public FormulaVector3 vector3Value;

		[EditorHelp("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.")]
		[EditorInfo(separator = true)]
		public bool isValid = true;

		[EditorHelp("Exists", "The variable must exist for the check to be valid.\n" +
			"I.e. the variable has to already be set.\nIf disabled, also non-existing variables can result in a valid check, e.g. a not set float variable will be 0 and a not set bool variable will be false.")]
		public bool exists = true;

		[EditorHelp("Type", "Select the type of the variable:\n" +
			"- String: A string variable.\n" +
			"- Bool: A bool variable.\n" +
			"- Int: An int variable.\n" +
			"- Float: A float variable.\n" +
			"- Vector3: A Vector3 variable.\n" +
			"- Axis Vector3: A single axis of a Vector3 variable.")]
		public VariableType type = VariableType.String;

		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.")]
		[EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
		public AxisType axisType = AxisType.X;

		[EditorHelp("Check Type", "The check is valid if:\n" +
			"- Is Equal: The current value equals the defined value.\n" +
			"- Starts With: The current value starts with the defined value.\n" +
			"- Ends With: The current value ends with the defined value.\n" +
			"- Contains: The current value contains the defined value.")]
		[EditorLayout("type", VariableType.String)]
		public StringValueCheck stringCheck = StringValueCheck.IsEqual;

		[EditorHelp("String Value", "Define the value the variable will be checked with.")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FormulaString stringValue = new FormulaString();

		public FormulaCheckVariableBase () : base()
		{
		}

		
		/// <summary>
		/// base.SetData has to run first so that type is loaded before it chooses how to upgrade.
		/// Numeric types take the old float check keys and Vector3 takes the old distance keys. If
		/// neither old key is present, check keeps what the base load set.
		/// </summary>
		public override void SetData (DataObject data)
		{
			base.SetData(data);
			// upgrade to new version
			if ((VariableType.Int == type || VariableType.Float == type || VariableType.AxisVector3 == type) && data.Contains<int>("floatCheck")) {
				check = new FormulaValueCheck();
				check.UpgradeFormulaFloat(data, "floatCheck", "floatValue", "floatValue2");
			} else if (VariableType.Vector3 == type && data.Contains<int>("vector3Check")) {
				check = new FormulaValueCheck();
				check.UpgradeFormulaFloat(data, "vector3Check", "vector3Distance", "vector3Distance2");
			}
		}

		/// <summary>
		/// Returns false when handler is null or type matches none of the branches. Formula values
		/// are evaluated on every call, so the result can change with call.
		/// </summary>
		public bool Check (string key, FormulaVariableGet variable, VariableHandler handler, FormulaCall call)
		{
			if (handler != null) {
				if (type == VariableType.String) {
					return variable.CheckString(call, handler, exists, isValid, key, stringValue.GetValue(call), stringCheck);
				} else if (VariableType.Bool == type) {
					return variable.CheckBool(call, handler, exists, isValid, key);
				} else if (VariableType.Int == type) {
					// The int cast drops the fraction, so a formula value of 2.7 is compared as 2.
					// If there is no second value, 0 is passed for it.
					return variable.CheckInt(call, handler, exists, isValid, key, (int) check.value.GetValue(call), (int) ((check.value2 != null) ? check.value2.GetValue(call) : 0f), check.type);
				} else if (VariableType.Float == type) {
					return variable.CheckFloat(call, handler, exists, isValid, key, check.value.GetValue(call), ((check.value2 != null) ? check.value2.GetValue(call) : 0f), check.type);
				} else if (VariableType.Vector3 == type) {
					// vector3Value is the position to measure from. check.value and check.value2
					// are passed as the distance values, not as coordinates.
					return variable.CheckVector3(call, handler, exists, isValid, key, vector3Value.GetValue(call), check.value.GetValue(call), ((check.value2 != null) ? check.value2.GetValue(call) : 0f), check.type);
				} else if (VariableType.AxisVector3 == type) {
					return variable.CheckAxisVector3(call, handler, exists, isValid, axisType, key, check.value.GetValue(call), ((check.value2 != null) ? check.value2.GetValue(call) : 0f), check.type);
				}
			}
			return false;
		}

		
		/// <summary>
		/// Only the string case shows the compared value. The Vector3 text starts with " - " and
		/// places the vector before the check.
		/// </summary>
		public override string ToString ()
		{
			if (type == VariableType.String) {
				return (isValid?"is ":"is not ") + stringCheck + " " + stringValue;
			} else if (VariableType.Bool == type) {
				return isValid?"is true":"is false";
			} else if (VariableType.Int == type) {
				return (isValid?"is ":"is not ") + check;
			} else if (VariableType.Float == type) {
				return (isValid?"is ":"is not ") + check;
			} else if (VariableType.Vector3 == type) {
				return " - " + vector3Value + (isValid?" is ":" is not ") + check;
			} else if (VariableType.AxisVector3 == type) {
				return (isValid?"is ":"is not ") + axisType + " " + check;
			}
			return "";
		}
	}
}
