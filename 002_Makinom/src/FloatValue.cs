/*
 * A float setting that gets its value from a swappable source type, named by the type string, and
 * then applies an optional Mathf-style function. settings must always be an instance of the class
 * that type names. SetData and EditorAutoSetup keep the two in step, falling back to the plain
 * value type when the named class cannot be created. GetValue asks the source for a number and
 * passes it through mathType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Makinom;

namespace Makinom
{
	[HighlightSettingsAttribute (1)]
    [Serializable]
    public class FloatValue : BaseData, ICustomVisualization
    {
		[EditorHelpAttribute("Float Type", "Select which kind of value will be used:", "")]
		[EditorInfoAttribute (settingBaseType = typeof(FloatValue_BaseType), settingAutoSetup = "settings", noHorizontal = true, hideName=true, hide=true, setWidth=true, fieldWidth=150)]
        public string type = typeof(FloatValue_ValueType).ToString ();

        /// <summary>
        /// The current source object. Its class has to match type, and EditorAutoSetup replaces it
        /// whenever the two differ.
        /// </summary>
        public FloatValue_BaseType settings = new FloatValue_ValueType ();
		
		[EditorHelpAttribute("Math Function", "Select which Mathf function will be used on the value:\n- None: No Mathf function will be used.\n- Abs: The absolute value.\n- Acos: The arc-cosine of the value.\n- Asin: The arc-sine of the value.\n- Atan: The arc-tangent of the value.\n- Ceil: The smallest integer greater to or equal to the value.\n- Clamp01: Clamps value between 0 and 1.\n- ClosestPowerOf2: The closest power of two value.\n- Cos: The cosine of the value in radians.\n- Exp: e raised to the value.\n- Floor: The largest integer smaller to or equal to the value.\n- GammaToLinearSpace: Converts the value from gamma to linear color space.\n- LinearToGammaSpace: Converts the value from linear to gamma color space.\n- Log10: The base 10 logarithm of a the value.\n- Negate: The negated value, e.g. -1 will become 1, 1 will become -1.\n- NextPowerOf2: The next power of two value.\n- Round: The value rounded to the nearest integer.\n- Sign: The sign of the value (i.e. -1 when the value is negative, otherwise 1).\n- Sin: The sine of the value in radians.\n- Sqrt: The square root of the value.\n- Sum: The value (as an integer) will be summed up, i.e. starting from 1 to (including) the value will be added to each other (e.g. 5 will become 1+2+3+4+5=15).\n- Tan: The tangent of the value in radians.\n- Minus One: The value - 1.\n- Plus One: The value + 1.\n- Direction 360: Translates the value to a direction angle (0-360), e.g. 480 will become 120.\n- Direction 4: Translates the value to a 4-directional value (0-3, int), e.g. 180 will become 2.\n- Direction 8: Translates the value to an 8-directional value (0-7, int), e.g. 180 will become 4.", "")]
		[EditorInfoAttribute(indent=true)]
		public FloatMathType mathType = FloatMathType.None;

		public FloatValue ()
		{
		}
		
		public FloatValue (float value)
		{
			type = typeof (FloatValue_ValueType).ToString ();
			settings = new FloatValue_ValueType (value);
		}

		public override void SetData(DataObject data)
		{
			base.SetData (data);
			
			// Handles data where the type is stored as an int. The int is turned into a type name,
			// and the settings are rebuilt for that name. They are then filled from the flat data
			// and, if present, from the nested "settings" object, which is applied last.
			if (data.Contains<int>("type"))
        	{
				int iType = 0;
				data.Get <int> ("type", ref iType);
				
				type = FloatValue_BaseType.UpdateEnumToType (iType);
				
				settings = new FloatValue_ValueType ();
				EditorAutoSetup ("settings");
				
				settings.SetData (data);
				
				if (data.Contains<DataObject>("settings"))
					settings.SetData (data.GetFile("settings"));
        	}
		}
		
		/// <summary>
		/// The math function runs after the source value is read. For example, with Sum and a
		/// source value of 5, the result is 1+2+3+4+5=15.
		/// </summary>
		public float GetValue (DataCall call)
		{
			return ValueHelper.GetMathf (settings.GetValue (call), mathType);
		}
		
		public void GetUsedHandlers (ref List <VariableHandler> list, DataCall call)
		{
			settings.GetUsedHandlers (ref list, call);
		}
        
        /// <summary>
        /// Puts the math function name in front of the source summary unless it is None.
        /// </summary>
        public override string ToString ()
        {
            return (mathType == FloatMathType.None ? "" : mathType + " ") + settings.ToString ();
        }

		/// <summary>
		/// The existing settings are saved before the swap, so fields that both types share carry
		/// over into the new instance. If the named type cannot be created as a
		/// FloatValue_BaseType, the plain value type is used. type is then rewritten to match it,
		/// so type and settings stay consistent.
		/// </summary>
		public override void EditorAutoSetup (string fieldName)
		{
			if (!settings.IsType (type))
			{
				DataObject data = settings.GetData ();
				object o = ReflectionTypeHandler.Instance.CreateInstance (type, typeof(FloatValue_BaseType));
				
				if (o is FloatValue_BaseType)
				{
					settings = (FloatValue_BaseType)o;
					settings.SetData (data);
				}
				else
				{
					settings = new FloatValue_ValueType ();
					settings.SetData (data);
					
					type = settings.GetType().ToString ();
				}
			}
		}
	}
}
