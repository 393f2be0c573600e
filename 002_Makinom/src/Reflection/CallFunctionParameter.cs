/*
 * A parameter of a function called through reflection outside of schematics (CallFunction): a
 * string, bool, int or float value read through a DataCall. Int and Float share the numeric
 * value; Int drops the fractional part. The DataCall twin of ExternalCallParameter.
 */
using UnityEngine;

namespace Makinom.Reflection
{
	public class CallFunctionParameter : BaseData
	{
		[EditorHelp("Parameter Type", "Select the type of the parameter:\n- String: A string value.\n- Bool: A bool value.\n- Int: An integer value.\n- Float: A float value.", "")]
		public ExternalCallParameterType type = ExternalCallParameterType.String;

		[EditorHelp("String Value", "Define the string value that will be used.", "")]
		[EditorLayout("type", ExternalCallParameterType.String, endCheckGroup = true, autoInit = true)]
		public StringValue stringValue;

		[EditorInfo(separator = true, titleLabel = "Bool Value")]
		[EditorLayout("type", ExternalCallParameterType.Bool, endCheckGroup = true, autoInit = true)]
		public BoolValue boolValue;

		[EditorHelp("Int/Float Value", "Define the int/float value that will be used.", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { ExternalCallParameterType.Int, ExternalCallParameterType.Float }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public FloatValue floatValue;

		public CallFunctionParameter()
		{
		}

		/// <summary>
		/// The parameter's value for the call, boxed as string, bool, int or float; a value source
		/// that isn't set gives the type's default.
		/// </summary>
		public object GetValue(DataCall call)
		{
			if(ExternalCallParameterType.String == type)
			{
				return stringValue != null ? stringValue.GetValue(call) : "";
			}
			else if(ExternalCallParameterType.Bool == type)
			{
				return boolValue != null ? boolValue.GetValue(call) : false;
			}
			else if(ExternalCallParameterType.Int == type)
			{
				return floatValue != null ? (int)floatValue.GetValue(call) : 0;
			}
			else if(ExternalCallParameterType.Float == type)
			{
				return floatValue != null ? floatValue.GetValue(call) : 0f;
			}
			return null;
		}

		public override string ToString()
		{
			if(ExternalCallParameterType.String == type)
			{
				return stringValue != null ? stringValue.ToString() : "";
			}
			else if(ExternalCallParameterType.Bool == type)
			{
				return boolValue != null ? boolValue.ToString() : "";
			}
			return floatValue != null ? floatValue.ToString() : "";
		}
	}
}
