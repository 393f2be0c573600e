/*
 * Describes one change to one or more game variables and applies it. Change resolves the target
 * handler or handlers from the variable set, then runs the private Change on each one. The private
 * Change reads the key and the value for the selected type and hands both to the matching Change
 * or Remove method on the variable set. The remove flag is checked before the type, so it
 * overrides any type setting. ToString builds a short summary of the same choice for display.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;

namespace Makinom
{
	public class ChangeVariableBase : BaseData
	{
		/// <summary>
		/// Used only for the String type, as the text to set, append or search for, depending on
		/// stringOperator.
		/// </summary>
		[EditorHelpAttribute("String Value", "Define the value the variable will be set to.", "")]
		[EditorInfoAttribute(separator = true)]
        [EditorLayoutAttribute("type", VariableType.String, autoInit = true)]
        public StringValue stringValue;

		/// <summary>
		/// Shown only for Replace and Replace All, as the text that replaces each match of
		/// stringValue.
		/// </summary>
		[EditorHelpAttribute("Replace Value", "Define the text the 'String Value' text will be replaced with.", "")]
		[EditorLayoutAttribute(new string[] { "stringOperator", "stringOperator" }, new object[] { StringOperator.Replace, StringOperator.ReplaceAll }, needed=Needed.One, endCheckGroup=true, endGroups=2, autoInit = true)]
		public StringValue stringValue2;

		[EditorInfoAttribute(separator = true, titleLabel = "Bool Value")]
		[EditorLayoutAttribute("type", VariableType.Bool, endCheckGroup=true, autoInit = true)]
        public BoolValue boolValue;
        
        /// <summary>
        /// This one value is shared by the Int, Float and Axis Vector3 types; Int truncates it when
        /// it is applied.
        /// </summary>
        [EditorHelpAttribute("Float Value", "The value that will be used to change the variable.", "")]
        [EditorInfoAttribute(separator = true)]
        [EditorLayoutAttribute(endCheckGroup=true, autoInit = true)]
        public FloatValue floatValue;
        
        [EditorInfoAttribute(separator = true, titleLabel = "Vector3 Value")]
        [EditorLayoutAttribute(endCheckGroup=true, autoInit = true)]
        public Vector3Value vector3Value;
        		
		/// <summary>
		/// Selects where the variable lives and which key is used; every change and removal goes
		/// through it.
		/// </summary>
		public BaseVariableSet variable = new BaseVariableSet();
        
		/// <summary>
		/// When true, the type and all value settings are ignored, and only removeType decides what
		/// is removed.
		/// </summary>
		[EditorHelpAttribute("Remove", "The variable will be removed.\nWhen removing from a list, the list change type 'Add' will remove the whole list instead of a single index.\nWhen removing from a list, the list change type 'Insert' will remove the defined index.", "")]
        [EditorInfoAttribute(separator = true)]
		public bool remove = false;

		[EditorHelpAttribute("Type", "Select the type of the variable that will be removed:\n- All: All types will be removed.\n- String: A string variable will be removed.\n- Bool: A bool variable will be removed.\n- Int: An int variable will be removed.\n- Float: A float variable will be removed.\n- Vector3: A Vector3 variable will be removed.", "")]
		[EditorLayoutAttribute("remove", true)]
        public VariableRemoveType removeType = VariableRemoveType.All;

		[EditorHelpAttribute("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
		[EditorLayoutAttribute(elseCheckGroup = true)]
        public VariableType type = VariableType.String;

		[EditorHelpAttribute("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
		[EditorLayoutAttribute("type", VariableType.AxisVector3, endCheckGroup=true)]
        public AxisType axisType = AxisType.X;

		[EditorHelpAttribute("Operator", "Defines how the variable will be changed:\n- Set: Uses the text as new value.\n- Append Front: Adds the text in front of the current value.\n- Append Back: Adds the text at the end of the current value.\n- Replace: Replaces the first occurance of the text in the current value with another text.\n- Replace All: Replaces all occurances of the text in the current value with another text.", "")]
        public StringOperator stringOperator = StringOperator.Set;

		[EditorHelpAttribute("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfoAttribute(separator = true)]
        [EditorLayoutAttribute(new string[] { "type", "type", "type" }, new object[] { VariableType.Int, VariableType.Float, VariableType.AxisVector3 }, needed=Needed.One)]
        public FloatOperator floatOperator = FloatOperator.Set;

        [EditorHelpAttribute("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfoAttribute(separator = true)]
        [EditorLayoutAttribute("type", VariableType.Vector3)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        /// <summary>
        /// Only passed on for the Vector3 type, after the operator has been applied.
        /// </summary>
        [EditorHelpAttribute("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

		public ChangeVariableBase()
		{
		}
		
		/// <summary>
		/// handlers is a reusable list owned by the caller and passed by ref, so one list can serve
		/// repeated calls. It is only touched when the variable set targets more than one handler.
		/// On that path it is filled and then left holding the handlers that were changed.
		/// </summary>
		public void Change (DataCall call, ref List<VariableHandler> handlers)
		{
				if (variable.IsSingleHandler)
					Change (variable.GetFirstHandler(call), call);
					
				else
				{
					// A null list is replaced with one from the pool, and the new list is written
					// back to the caller through ref. A list that already exists is cleared, so
					// handlers left from an earlier call are not changed again.
					if (handlers == null)
						handlers = Maki.Pooling.VariableHandlerLists.Get();
						
					else if (handlers.Count > 0)
						handlers.Clear ();
						
					variable.GetHandlers (call, handlers);
						
					for (int i = 0; i < handlers.Count; i++)							
						Change (handlers[i], call);
				}
		}
		
		/// <summary>
		/// A null handler is skipped with no change. The key is read again through the call for
		/// each handler, so a key that depends on the call is resolved every time.
		/// </summary>
		private void Change (VariableHandler handler, DataCall call)
		{
			if (handler != null)
				{
					if (remove)
					{
						variable.Remove (call, handler, variable.key.GetValue (call), removeType);
					}
                    else if (type == VariableType.String)
                    {
						// A missing replace value is sent as an empty string instead of null.
						variable.ChangeString (call, handler, variable.key.GetValue (call), stringValue.GetValue (call), stringOperator, stringValue2 != null ? stringValue2.GetValue (call) : "");
                    }
                    else if (VariableType.Bool == type)
                    {
						variable.ChangeBool (call, handler, variable.key.GetValue (call), boolValue.GetValue (call));
                    }
                    else if (VariableType.Int == type)
                    {
						// The cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2 before
						// the operator is applied.
						variable.ChangeInt (call, handler, variable.key.GetValue (call), (int)floatValue.GetValue (call), floatOperator);
                    }
                    else if (VariableType.Float == type)
                    {
						variable.ChangeFloat (call, handler, variable.key.GetValue (call), floatValue.GetValue (call), floatOperator);
                    }
                    else if (VariableType.Vector3 == type)
                    {
						variable.ChangeVector3 (call, handler, variable.key.GetValue (call), vector3Value.GetValue (call), vector3Operator, normalize);
                    }
                    else if (VariableType.AxisVector3 == type)
                    {
						// Only the axis chosen in axisType is changed, with the shared float value
						// and float operator.
						variable.ChangeAxisVector3 (call, handler, axisType, variable.key.GetValue (call), floatValue.GetValue (call), floatOperator);
                    }
                }
        }
        
        /// <summary>
        /// Mirrors the order of the branches in Change. For example, an Axis Vector3 change on Y
        /// with Add gives the variable text followed by ".Y Add" and the value text. A type that
        /// matches no branch gives an empty string.
        /// </summary>
        public override string ToString ()
        {
            if (remove)
                return "Remove " + variable.ToString ();

            if (VariableType.String == type)
                return variable.ToString () + " " + stringOperator + " " + stringValue.ToString ();

            if (VariableType.Bool == type)
                return variable.ToString () + " = " + boolValue.ToString ();

            if (VariableType.Int == type)
                return variable.ToString () + " " + floatOperator + " " + floatValue.ToString ();

            if (VariableType.Float == type)
                return variable.ToString () + " " + floatOperator + " " + floatValue.ToString ();

            if (VariableType.Vector3 == type)
                return variable.ToString () + " " + vector3Operator + " " + vector3Value.ToString ();

            if (VariableType.AxisVector3 == type)
                return variable.ToString () + "." + axisType + " " + floatOperator + " " + floatValue.ToString ();
			
            return "";
        }
    }
}
