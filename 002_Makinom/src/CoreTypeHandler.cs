/*
 * The type look-up MakiCore hands out (Maki.Core.TypeHandler): finds types and static or instance
 * methods by name for settings that call custom functions, through TypeHandler's cached look-ups.
 */
using System;
using System.Reflection;

namespace Makinom
{
	public class CoreTypeHandler
	{
		public CoreTypeHandler()
		{
		}

		/// <summary>
		/// The type with the name (full or class name), or null.
		/// </summary>
		public Type GetType(string name)
		{
			return Makinom.TypeHandler.GetType(name);
		}

		/// <summary>
		/// The public method with the name (or path "a.b.method") and parameter types on type;
		/// instance and type become the object and type holding it. Null when not found.
		/// </summary>
		public MethodInfo GetMethod(string name, Type[] parameterTypes, ref object instance, ref Type type)
		{
			return Makinom.TypeHandler.GetMethod(name, parameterTypes, ref instance, ref type);
		}
	}
}
