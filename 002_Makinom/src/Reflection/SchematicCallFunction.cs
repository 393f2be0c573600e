/*
 * A function called through reflection by schematic nodes (Call Function, Store Function Result):
 * the class and function name and the parameters, read through the running schematic. Call and
 * GetReturnValue call it statically or on the class's component on a game object (see
 * CallFunction.Invoke).
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Reflection
{
	public class SchematicCallFunction : BaseData
	{
		[EditorHelp("Class Name", "The name of the class that contains the function.", "")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
		public string className = "";

		[EditorHelp("Function Name", "The name of the function that will be called.", "")]
		[EditorInfo(expandWidth = true)]
		public string functionName = "";

		[EditorArray(false, "Add Parameter", "Adds a parameter that will be used when calling the function.", "",
			"Remove", "Removes this parameter.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Parameter", "The parameter will be used when calling the function.", "" })]
		public ExternalCallParameter[] parameter = new ExternalCallParameter[0];

		public SchematicCallFunction()
		{
		}

		/// <summary>
		/// The parameter values in list order, read through the schematic.
		/// </summary>
		protected object[] GetParameterValues(Schematic schematic)
		{
			object[] values = new object[parameter.Length];
			for(int i = 0; i < values.Length; i++)
			{
				values[i] = parameter[i].GetValue(schematic);
			}
			return values;
		}

		/// <summary>
		/// Calls the function, statically or on the component on the game object.
		/// </summary>
		public void Call(GameObject gameObject, Schematic schematic, bool isStatic)
		{
			GetReturnValue(gameObject, schematic, isStatic);
		}

		/// <summary>
		/// Calls the function and returns its return value; null when it returns nothing or
		/// couldn't be called.
		/// </summary>
		public object GetReturnValue(GameObject gameObject, Schematic schematic, bool isStatic)
		{
			return CallFunction.Invoke(className, functionName, gameObject, isStatic, GetParameterValues(schematic));
		}

		public override string ToString()
		{
			return CallFunction.GetText(className, functionName, parameter);
		}
	}
}
