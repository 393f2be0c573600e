/*
 * A float value inside formulas: the type string names the value source class (a
 * FormulaFloat_BaseType, e.g. a fixed value, a variable or another formula's result), settings
 * holds an instance of it, and mathType runs a Mathf function on the value it gives. The formula
 * twin of SchematicFloat.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	[HighlightSettings(1)]
	public class FormulaFloat : BaseData, ICustomVisualization
	{
		[EditorHelp("Float Type", "Select which kind of value will be used:", "")]
		[EditorInfo(settingBaseType = typeof(FormulaFloat_BaseType), settingAutoSetup = "settings", noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public string type = typeof(FormulaFloat_ValueType).ToString();

		public FormulaFloat_BaseType settings = new FormulaFloat_ValueType();

		[EditorHelp("Math Function", "Select which Mathf function will be used on the value, e.g. Abs for the absolute value or Round for the value rounded to the nearest integer.\n- None: No Mathf function will be used.", "")]
		[EditorInfo(indent = true)]
		public FloatMathType mathType = FloatMathType.None;

		public FormulaFloat()
		{
		}

		/// <summary>
		/// A fixed value.
		/// </summary>
		public FormulaFloat(float value)
		{
			type = typeof(FormulaFloat_ValueType).ToString();
			settings = new FormulaFloat_ValueType(value);
		}

		/// <summary>
		/// Reads the current form, and the older one that stored the source as an int "type" with
		/// the source's own fields beside it (or in "settings").
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<int>("type"))
			{
				int oldType = 0;
				data.Get<int>("type", ref oldType);

				type = FormulaFloat_BaseType.UpdateEnumToType(oldType);
				settings = new FormulaFloat_ValueType();
				EditorAutoSetup("settings");
				settings.SetData(data);

				if(data.Contains<DataObject>("settings"))
				{
					settings.SetData(data.GetFile("settings"));
				}
			}
		}

		/// <summary>
		/// The source's value for the call, after the math function.
		/// </summary>
		public float GetValue(FormulaCall call)
		{
			return ValueHelper.GetMathf(settings.GetValue(call), mathType);
		}

		public override string ToString()
		{
			return (mathType == FloatMathType.None ? "" : mathType + " ") + settings.ToString();
		}

		/// <summary>
		/// Replaces settings by an instance of the class type names (keeping the fields both share);
		/// a type naming no float source falls back to a fixed value.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if(!settings.IsType(type))
			{
				DataObject oldData = settings.GetData();
				object newSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(FormulaFloat_BaseType));

				if(newSettings is FormulaFloat_BaseType)
				{
					settings = (FormulaFloat_BaseType)newSettings;
					settings.SetData(oldData);
				}
				else
				{
					settings = new FormulaFloat_ValueType();
					settings.SetData(oldData);
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
