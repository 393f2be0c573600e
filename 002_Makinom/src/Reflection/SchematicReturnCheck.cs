/*
 * Checks a value got through reflection (a function's return value or a field's value) in
 * schematics: a string or bool is compared for equality with a defined value, an int or float is
 * checked with a value check (equal, less, range, ...).
 */
using System;
using System.Globalization;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Reflection
{
	public class SchematicReturnCheck : BaseData
	{
		[EditorHelp("Value Type", "Select the type of the value that will be checked:\n- String: A string value.\n- Bool: A bool value.\n- Int: An integer value.\n- Float: A float value.", "")]
		public ExternalCallParameterType type = ExternalCallParameterType.Bool;

		[EditorHelp("String Value", "The value is checked for being equal to this string.", "")]
		[EditorLayout("type", ExternalCallParameterType.String, endCheckGroup = true, autoInit = true)]
		public SchematicString stringValue;

		[EditorHelp("Bool Value", "The value is checked for being equal to this bool.", "")]
		[EditorLayout("type", ExternalCallParameterType.Bool, endCheckGroup = true, autoInit = true)]
		public SchematicBool boolValue;

		[EditorLayout(new string[] { "type", "type" }, new object[] { ExternalCallParameterType.Int, ExternalCallParameterType.Float }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public SchematicValueCheck valueCheck;

		public SchematicReturnCheck()
		{
		}

		/// <summary>
		/// Whether the value passes the check; null and values that aren't of the type fail.
		/// </summary>
		public bool Check(object value, Schematic schematic)
		{
			if(value == null)
			{
				return false;
			}
			if(ExternalCallParameterType.String == type)
			{
				return stringValue != null &&
					Convert.ToString(value, CultureInfo.InvariantCulture) == stringValue.GetValue(schematic);
			}
			else if(ExternalCallParameterType.Bool == type)
			{
				return value is bool && boolValue != null &&
					(bool)value == boolValue.GetValue(schematic);
			}
			else if(valueCheck != null && IsNumber(value))
			{
				if(ExternalCallParameterType.Int == type)
				{
					return valueCheck.Check(Convert.ToInt32(value, CultureInfo.InvariantCulture), schematic);
				}
				return valueCheck.Check(Convert.ToSingle(value, CultureInfo.InvariantCulture), schematic);
			}
			return false;
		}

		private static bool IsNumber(object value)
		{
			return value is int || value is float || value is double || value is long ||
				value is short || value is byte || value is uint || value is ulong ||
				value is ushort || value is sbyte || value is decimal || value is Enum;
		}

		public override string ToString()
		{
			if(ExternalCallParameterType.String == type)
			{
				return "== " + (stringValue != null ? stringValue.ToString() : "");
			}
			else if(ExternalCallParameterType.Bool == type)
			{
				return "== " + (boolValue != null ? boolValue.ToString() : "");
			}
			return valueCheck != null ? valueCheck.ToString() : "";
		}
	}
}
