/*
 * A function called through reflection outside of schematics (e.g. the play and stop calls of a
 * CustomAnimation). The class is found by name: a static function is called on the class itself,
 * otherwise on the class's component on the call's user game object. The parameters are read
 * through the call and decide which overload is used. Invoke is the shared reflection call the
 * schematic versions use as well.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Makinom.Reflection
{
	public class CallFunction : BaseData
	{
		[EditorHelp("Is Static", "A static function is called, i.e. it doesn't require a component attached to a game object.\nIf disabled, the function is called on the component attached to the game object.", "")]
		public bool isStatic = false;

		[EditorHelp("Class Name", "The name of the class that contains the function.", "")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
		public string className = "";

		[EditorHelp("Function Name", "The name of the function that will be called.", "")]
		[EditorInfo(expandWidth = true)]
		public string functionName = "";

		[EditorArray(false, "Add Parameter", "Adds a parameter that will be used when calling the function.", "",
			"Remove", "Removes this parameter.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Parameter", "The parameter will be used when calling the function.", "" })]
		public CallFunctionParameter[] parameter = new CallFunctionParameter[0];

		public CallFunction()
		{
		}

		/// <summary>
		/// Calls the function; nothing happens without a class and function name.
		/// </summary>
		public void Call(DataCall call)
		{
			if(className != "" && functionName != "")
			{
				object[] values = new object[parameter.Length];
				for(int i = 0; i < values.Length; i++)
				{
					values[i] = parameter[i].GetValue(call);
				}
				Invoke(className, functionName, call != null ? call.user : null, isStatic, values);
			}
		}

		public override string ToString()
		{
			return GetText(className, functionName, parameter);
		}

		/// <summary>
		/// "Class.Function(parameter, ...)", as nodes show a called function.
		/// </summary>
		public static string GetText(string className, string functionName, object[] parameter)
		{
			StringBuilder builder = new StringBuilder(className).Append('.').Append(functionName).Append('(');
			if(parameter != null)
			{
				for(int i = 0; i < parameter.Length; i++)
				{
					if(i > 0)
					{
						builder.Append(", ");
					}
					builder.Append(parameter[i]);
				}
			}
			return builder.Append(')').ToString();
		}

		/// <summary>
		/// Calls the function on the class named className: the static function when isStatic is
		/// set, otherwise the function of the class's component on gameObject. The parameter values
		/// pick the overload (an int also fits a float parameter). Returns the function's return
		/// value, or null when nothing was called; failures are logged as warnings.
		/// </summary>
		public static object Invoke(string className, string functionName, GameObject gameObject, bool isStatic, object[] values)
		{
			if(string.IsNullOrEmpty(className) || string.IsNullOrEmpty(functionName))
			{
				return null;
			}
			Type type = isStatic ? TypeHandler.GetType(className) : TypeHandler.GetType(className, typeof(Component));
			if(type == null)
			{
				Debug.LogWarning((isStatic ? "Class not found: " : "Component type not found: ") + className);
				return null;
			}
			object instance = null;
			if(!isStatic)
			{
				if(gameObject == null)
				{
					return null;
				}
				instance = gameObject.GetComponent(type);
				if(instance == null)
				{
					return null;
				}
			}

			if(values == null)
			{
				values = new object[0];
			}
			Type[] types = new Type[values.Length];
			for(int i = 0; i < values.Length; i++)
			{
				types[i] = values[i] != null ? values[i].GetType() : typeof(object);
			}

			MethodInfo method = TypeHandler.GetMethod(functionName, types, ref instance, ref type);
			if(method == null)
			{
				Debug.LogWarning("Function not found (" + type + "): " + GetText(className, functionName, types));
				return null;
			}
			try
			{
				ParameterInfo[] info = method.GetParameters();
				object[] arguments = new object[info.Length];
				for(int i = 0; i < arguments.Length; i++)
				{
					arguments[i] = SchematicChangeFields.ConvertValue(values[i], info[i].ParameterType);
				}
				return method.Invoke(method.IsStatic ? null : instance, arguments);
			}
			catch(Exception ex)
			{
				Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
				Debug.LogWarning("Calling function failed (" + type + "): " + functionName + "\n" + inner.Message + "\n" + inner.StackTrace);
			}
			return null;
		}
	}
}
