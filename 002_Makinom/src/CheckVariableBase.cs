/*
 * Checks a single variable outside of schematics (game state and machine conditions, templates):
 * the variable is read from the first handler the variable origin finds, for the data call the
 * check is made in. Strings are compared (equal, starts with, ends with, contains), bools must be
 * true, numbers are checked with a value check, Vector3 values by their distance to a defined
 * Vector3, and a single axis of a Vector3 like a number. The check can require the variable to
 * exist, and can be inverted (must be invalid).
 */
namespace Makinom
{
	public class CheckVariableBase : BaseData
	{
		/// <summary>
		/// The variable (key and origin) that is checked.
		/// </summary>
		public BaseVariableGet variable = new BaseVariableGet();

		[EditorHelp("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.", "")]
		[EditorInfo(separator = true)]
		public bool isValid = true;

		[EditorHelp("Exists", "The variable must exist for the check to be valid.\nI.e. the variable has to already be set.\nIf disabled, also non-existing variables can result in a valid check, e.g. a not set float variable will be 0 and a not set bool variable will be false.", "")]
		public bool exists = true;

		[EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
		public VariableType type = VariableType.String;

		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
		[EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
		public AxisType axisType = AxisType.X;

		[EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The current value equals the defined value.\n- Starts With: The current value starts with the defined value.\n- Ends With: The current value ends with the defined value.\n- Contains: The current value contains the defined value.", "")]
		[EditorLayout("type", VariableType.String)]
		public StringValueCheck stringCheck = StringValueCheck.IsEqual;

		[EditorHelp("String Value", "Define the value the variable will be checked with.", "")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public StringValue stringValue = new StringValue();

		[EditorInfo(titleLabel = "Vector3 Value")]
		[EditorLayout("type", VariableType.Vector3, endCheckGroup = true, autoInit = true)]
		public Vector3Value vector3Value;

		[EditorLayout(new string[] { "type", "type", "type", "type" },
			new object[] { VariableType.Int, VariableType.Float, VariableType.AxisVector3, VariableType.Vector3 },
			needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public ValueCheck check;

		public CheckVariableBase()
		{
		}

		/// <summary>
		/// Reads the data; older data kept the number and Vector3 checks under their own keys.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if ((VariableType.Int == type || VariableType.Float == type || VariableType.AxisVector3 == type) &&
				data.Contains<int>("floatCheck"))
			{
				check = new ValueCheck();
				check.UpgradeFloatValue(data, "floatCheck", "floatValue", "floatValue2");
			}
			else if (VariableType.Vector3 == type && data.Contains<int>("vector3Check"))
			{
				check = new ValueCheck();
				check.UpgradeFloatValue(data, "vector3Check", "vector3Distance", "vector3Distance2");
			}
		}

		/// <summary>
		/// Checks the variable in the first handler of the variable origin. False if no handler is
		/// found.
		/// </summary>
		public bool Check(DataCall call)
		{
			VariableHandler handler = variable.GetFirstHandler(call);
			if (handler != null)
			{
				string key = variable.key.GetValue(call);
				if (VariableType.String == type)
				{
					return variable.CheckString(call, handler, exists, isValid, key,
						stringValue.GetValue(call), stringCheck);
				}
				else if (VariableType.Bool == type)
				{
					return variable.CheckBool(call, handler, exists, isValid, key);
				}
				else if (check != null)
				{
					if (VariableType.Int == type)
					{
						return variable.CheckInt(call, handler, exists, isValid, key,
							(int)check.value.GetValue(call), check.value2 != null ? (int)check.value2.GetValue(call) : 0, check.type);
					}
					else if (VariableType.Float == type)
					{
						return variable.CheckFloat(call, handler, exists, isValid, key,
							check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0, check.type);
					}
					else if (VariableType.Vector3 == type)
					{
						return variable.CheckVector3(call, handler, exists, isValid, key,
							vector3Value != null ? vector3Value.GetValue(call) : UnityEngine.Vector3.zero,
							check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0, check.type);
					}
					else if (VariableType.AxisVector3 == type)
					{
						return variable.CheckAxisVector3(call, handler, exists, isValid, axisType, key,
							check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0, check.type);
					}
				}
			}
			return false;
		}

		public override string ToString()
		{
			string text = variable.ToString() + " ";
			if (VariableType.String == type)
			{
				return text + (isValid ? "is " : "is not ") + stringCheck + " " + stringValue;
			}
			else if (VariableType.Bool == type)
			{
				return text + (isValid ? "is true" : "is false");
			}
			else if (VariableType.Int == type || VariableType.Float == type)
			{
				return text + (isValid ? "is " : "is not ") + check;
			}
			else if (VariableType.Vector3 == type)
			{
				return text + "- " + vector3Value + (isValid ? " is " : " is not ") + check;
			}
			else if (VariableType.AxisVector3 == type)
			{
				return text + (isValid ? "is " : "is not ") + axisType + " " + check;
			}
			return text;
		}
	}
}
