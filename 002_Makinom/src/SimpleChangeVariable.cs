/*
 * Applies one editor-configured variable change to a VariableHandler. Change first chooses between
 * removing and assigning, then dispatches on the variable type and the isList flag to the matching
 * method on the handler or on handler.Lists. Each time it runs, it resolves the key and all values
 * through the given DataCall. The optional listIndex and stringValue2 are checked for null and
 * replaced by -1 or an empty string. ToString and GetListChangeString turn the same settings into
 * short text summaries for display.
 */
using System;
using System.Collections.Generic;

using Makinom;

namespace Makinom
{
	/// <summary>
	/// Makes changes to variables with a simplyfied editor inferface.
	/// </summary>
	public class SimpleChangeVariable : BaseData
	{
		/// <summary>
		/// The key of the variable.
		/// </summary>
		[EditorHelp("Variable Key", "Define the key of the variable.")]
		public StringValue key = new StringValue();
		
		/// <summary>
		/// Indicates if this the variable is a variable list.
		/// </summary>
		[EditorHelp("Is Variable List", "Change a variable list instead of a variable.")]
		public bool isList = false;
		/// <summary>
		/// The list method.
		/// </summary>
		[EditorHelp("List Change", "Select how the list will be changed:\n- Add: The value will be added at the end of the list. Removing will remove the whole list.\n- Insert: The value will be inserted at a defined index. Removing will remove the index.\n- Set: The value will be set to a defined index.\n- Random: The value will be set to a random index in the list.\n- Last: The value will be set to the last index of the list.")]
		[EditorLayout("isList", true)]
		public VariableListChangeType listChange = VariableListChangeType.Add;
		/// <summary>
		/// The list index for changes.
		/// </summary>
		[EditorHelp("List Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).")]
		[EditorLayout(new string[]{"listChange", "listChange"}, VariableListChangeType.Insert, VariableListChangeType.Set, needed = Needed.Any, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public FloatValue listIndex;
		
		/// <summary>
		/// Indicates if the variable should be removed instead of changed.
		/// </summary>
		[EditorHelp("Remove", "The variable will be removed.\nWhen removing from a list, the list change type 'Add' will remove the whole list instead of a single index.\nWhen removing from a list, the list change type 'Insert' will remove the defined index.")]
		[EditorInfo(separator = true)]
		public bool remove = false;
		/// <summary>
		/// The type to remove.
		/// </summary>
		[EditorHelp("Type", "Select the type of the variable that will be removed:\n- All: All types will be removed.\n- String: A string variable will be removed.\n- Bool: A bool variable will be removed.\n- Int: An int variable will be removed.\n- Float: A float variable will be removed.\n- Vector3: A Vector3 variable will be removed.")]
		[EditorLayout("remove", true)]
		public VariableRemoveType removeType = VariableRemoveType.All;
		
		/// <summary>
		/// The variable type.
		/// </summary>
		[EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.")]
		[EditorLayout(elseCheckGroup = true)]
		public VariableType type = VariableType.String;
		
		/// <summary>
		/// The axis used for Vector3 axis assignments.
		/// </summary>
		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.")]
		[EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
		public AxisType axisType = AxisType.X;

		/// <summary>
		/// Defines the operator for string assignments.
		/// </summary>
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Set: Uses the text as new value.\n- Append Front: Adds the text in front of the current value.\n- Append Back: Adds the text at the end of the current value.\n- Replace: Replaces the first occurance of the text in the current value with another text.\n- Replace All: Replaces all occurances of the text in the current value with another text.")]
		public StringOperator stringOperator = StringOperator.Set;
		
		/// <summary>
		/// Defines the operator for int and float assignments.
		/// </summary>
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
		[EditorInfo(separator = true)]
		[EditorLayout(new string[]{"type", "type", "type"}, VariableType.Int, VariableType.Float, VariableType.AxisVector3, needed = Needed.Any)]
		public FloatOperator floatOperator = FloatOperator.Set;
		
		/// <summary>
		/// Defines the operator for Vector3 assignments.
		/// </summary>
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", VariableType.Vector3)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;

		/// <summary>
		/// The string as value.
		/// </summary>
		[EditorHelp("String Value", "Define the value the variable will be set to.")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", VariableType.String, autoInit = true)]
		public StringValue stringValue;
		/// <summary>
		/// The second string as value (Replace).
		/// </summary>
		[EditorHelp("Replace Value", "Define the text the 'String Value' text will be replaced with.")]
		[EditorLayout(new string[]{"stringOperator", "stringOperator"}, StringOperator.Replace, StringOperator.ReplaceAll, needed = Needed.Any, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public StringValue stringValue2;

		/// <summary>
		/// The bool value.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Bool Value")]
		[EditorLayout("type", VariableType.Bool, endCheckGroup = true, autoInit = true)]
		public BoolValue boolValue;

		/// <summary>
		/// The int / float value.
		/// </summary>
		[EditorHelp("Float Value", "The value that will be used to change the variable.")]
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FloatValue floatValue;
		
		/// <summary>
		/// The Vector3 value.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Vector3 Value")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public Vector3Value vector3Value;
		
		/// <summary>
		/// Indicates if the vector should be normalized after operation.
		/// </summary>
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
		public bool normalize = false;
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.SimpleChangeVariable"/> class.
		/// </summary>
		public SimpleChangeVariable ()
		{
		}
		
		
		/// <summary>
		/// Changes the variable.
		/// </summary>
		/// <param name="handler">The variable handler.</param>
		/// <param name="call">The data call.</param>
		public void Change(VariableHandler handler, DataCall call)
		{
			// The remove flag takes precedence over type. When it is set, none of the value fields
			// or operators are read, only key, listChange, listIndex and removeType.
			if(remove)
			{
				// isList decides whether the removal goes to the handler's list storage or to its
				// plain variables.
				if(isList)
				{
					// When handler.HasLists is false the removal is skipped and no list method is
					// called.
					if(handler.HasLists)
					{
						// listIndex may be null, since the editor only initializes it for Insert
						// or Set; -1 is passed then. The float result is cast to int, which
						// truncates toward zero, so 2.7 becomes index 2.
						handler.Lists.Remove(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeType);
					}
				}
				else
				{
					// For plain variables, removeType selects which typed variables stored under
					// the key are removed, for example only the Float one or all of them.
					handler.Remove(key.GetValue(call), removeType);
				}
			}
			else
			{
				// The type checks below are separate ifs rather than else-ifs, but type holds a
				// single enum value, so at most one branch runs per call.
				if(type == VariableType.String)
				{
					// isList is checked again inside each type branch, giving two routes per type:
					// handler.Lists with listChange and an index, or the handler directly.
					if(isList)
					{
						// stringValue2 only matters for Replace and ReplaceAll, where it is the
						// replacement text. When it is null, an empty string is passed in its
						// place.
						handler.Lists.ChangeString(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, stringValue.GetValue(call), stringOperator, stringValue2 != null ? stringValue2.GetValue(call) : "");
					}
					else
					{
						// The same operator and replacement logic applies to a plain variable,
						// without any list index.
						handler.ChangeString(key.GetValue(call), stringValue.GetValue(call), stringOperator, stringValue2 != null ? stringValue2.GetValue(call) : "");
					}
				}
				// Bool changes have no operator; the resolved bool is written as given.
				if(VariableType.Bool == type)
				{
					if(isList)
					{
						handler.Lists.ChangeBool(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, boolValue.GetValue(call));
					}
					else
					{
						// A plain bool variable is assigned through Set rather than a Change
						// method, because no operator is involved.
						handler.Set(key.GetValue(call), boolValue.GetValue(call));
					}
				}
				// Int changes reuse floatValue and floatOperator; there is no separate int value
				// field.
				if(VariableType.Int == type)
				{
					if(isList)
					{
						// The float value is cast to int before the operator applies, so 3.9
						// becomes 3 and -3.9 becomes -3.
						handler.Lists.ChangeInt(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, (int)floatValue.GetValue(call), floatOperator);
					}
					else
					{
						// The same truncated int is used for a plain int variable.
						handler.ChangeInt(key.GetValue(call), (int)floatValue.GetValue(call), floatOperator);
					}
				}
				// Float changes pass the resolved value through without a cast.
				if(VariableType.Float == type)
				{
					if(isList)
					{
						handler.Lists.ChangeFloat(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, floatValue.GetValue(call), floatOperator);
					}
					else
					{
						handler.ChangeFloat(key.GetValue(call), floatValue.GetValue(call), floatOperator);
					}
				}
				// Vector3 changes use their own operator, vector3Operator, and value field,
				// vector3Value.
				if(VariableType.Vector3 == type)
				{
					if(isList)
					{
						// The normalize flag is forwarded to the handler together with the
						// operator and is not applied here.
						handler.Lists.ChangeVector3(key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, vector3Value.GetValue(call), vector3Operator, normalize);
					}
					else
					{
						handler.ChangeVector3(key.GetValue(call), vector3Value.GetValue(call), vector3Operator, normalize);
					}
				}
				// AxisVector3 reuses floatValue and floatOperator and applies them to the single
				// component chosen by axisType.
				if(VariableType.AxisVector3 == type)
				{
					if(isList)
					{
						// Note that axisType comes first in this argument list, before the key.
						handler.Lists.ChangeAxisVector3(axisType, key.GetValue(call), listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, floatValue.GetValue(call), floatOperator);
					}
					else
					{
						handler.ChangeAxisVector3(axisType, key.GetValue(call), floatValue.GetValue(call), floatOperator);
					}
				}
			}
		}


		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Makinom.SimpleChangeVariable"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="Makinom.SimpleChangeVariable"/>.
		/// </returns>
		public override string ToString ()
		{
			// While remove is set, the summary ignores type and the value fields entirely,
			// matching the precedence used in Change.
			if(remove)
			{
				return "Remove " + key.ToString();
			}
			else
			{
				// The summaries contain the enum names of the operators, for example the key
				// followed by " Set " and then the value text.
				if(type == VariableType.String)
				{
					// Only stringValue is shown; the replacement text in stringValue2 does not
					// appear.
					return key.ToString() + " " + stringOperator + " " + stringValue.ToString();
				}
				if(VariableType.Bool == type)
				{
					// Bool summaries use " = " because bool changes have no operator.
					return key.ToString() + " = " + boolValue.ToString();
				}
				if(VariableType.Int == type)
				{
					// Int and Float produce identical text, so the summary alone does not show
					// which of the two types is used.
					return key.ToString() + " " + floatOperator + " " + floatValue.ToString();
				}
				if(VariableType.Float == type)
				{
					return key.ToString() + " " + floatOperator + " " + floatValue.ToString();
				}
				if(VariableType.Vector3 == type)
				{
					// vector3Operator is shown here, not floatOperator.
					return key.ToString() + " " + vector3Operator + " " + vector3Value.ToString();
				}
				if(VariableType.AxisVector3 == type)
				{
					// The axis is joined to the key with a dot, for example the key text followed
					// by ".X", then the operator and value.
					return key.ToString() + "." + axisType + " " + floatOperator + " " + floatValue.ToString();
				}
			}
			
			// This is reached only when type matches none of the six values checked above.
			return "";
		}
		
		
		/// <summary>
		/// Gets a string representation of the list change action.
		/// </summary>
		/// <returns>
		/// The list action string representation.
		/// </returns>
		public string GetListChangeString()
		{
			// This does not look at isList or remove; callers decide when the list marker is
			// relevant.
			if(listChange == VariableListChangeType.Add)
			{
				// "[+]" marks an append at the end of the list.
				return "[+]";
			}
			else if(VariableListChangeType.Insert == listChange)
			{
				// listIndex is concatenated through its ToString. If it is null, C# string
				// concatenation treats it as empty, so Insert yields "[+]", the same as Add.
				return "[+" + listIndex + "]";
			}
			else if(VariableListChangeType.Set == listChange)
			{
				// Set shows only the index in brackets, without the plus sign used for Insert.
				return "[" + listIndex + "]";
			}
			else if(VariableListChangeType.Random == listChange)
			{
				// Random uses "[?]" because the index is not known until the change runs.
				return "[?]";
			}
			else if(VariableListChangeType.Last == listChange)
			{
				// Last is shown as "[>]".
				return "[>]";
			}
			
			// This is returned for any listChange value other than the five handled above.
			return "";
		}
	}
}
