/*
 * Finds types by name in the loaded assemblies (full names like "UnityEngine.Rigidbody" or
 * "Makinom.FloatValue_ValueType", nested "A+B", generic "Ns.X`1" or "Ns.X`1[Arg]", or just the
 * class name like "Rigidbody"), and fields, properties and methods by name, also along a path of
 * members ("transform.position"). Found types are cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Makinom
{
	public static class TypeHandler
	{
		private static Dictionary<string, Type> types = new Dictionary<string, Type>();

		// names not found, with the number of loaded assemblies at that time
		private static Dictionary<string, int> missing = new Dictionary<string, int>();

		private static object typesLock = new object();

		private const BindingFlags MemberFlags = BindingFlags.Public | BindingFlags.Instance |
			BindingFlags.Static | BindingFlags.FlattenHierarchy;

		/// <summary>
		/// The type with the name, or null.
		/// </summary>
		public static Type GetType(string name)
		{
			return GetType(name, null);
		}

		/// <summary>
		/// The type with the name that is (or derives from) baseType, or null. A generic definition
		/// is closed with baseType's generic arguments when baseType is generic.
		/// </summary>
		public static Type GetType(string name, Type baseType)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			name = name.Trim();
			string cacheKey = baseType != null ? name + "|" + baseType.AssemblyQualifiedName : name;
			int assemblyCount = AppDomain.CurrentDomain.GetAssemblies().Length;
			Type type;
			int missedAt;
			lock(typesLock)
			{
				if(types.TryGetValue(cacheKey, out type))
				{
					return type;
				}
				if(missing.TryGetValue(cacheKey, out missedAt) && missedAt == assemblyCount)
				{
					return null;
				}
			}

			type = Find(name, baseType);

			lock(typesLock)
			{
				if(type != null)
				{
					types[cacheKey] = type;
					missing.Remove(cacheKey);
				}
				else
				{
					missing[cacheKey] = assemblyCount;
				}
			}
			return type;
		}

		private static bool Fits(Type type, Type baseType)
		{
			return baseType == null || baseType.IsAssignableFrom(type);
		}

		/// <summary>
		/// Closes a generic definition with baseType's generic arguments, if they fit.
		/// </summary>
		private static Type Close(Type type, Type baseType)
		{
			if(type != null && type.IsGenericTypeDefinition && baseType != null && baseType.IsGenericType)
			{
				Type[] arguments = baseType.GetGenericArguments();
				if(arguments.Length == type.GetGenericArguments().Length)
				{
					try
					{
						return type.MakeGenericType(arguments);
					}
					catch(ArgumentException)
					{
					}
				}
			}
			return type;
		}

		private static Type Find(string name, Type baseType)
		{
			// full name
			Type type = Close(ByFullName(name), baseType);
			if(type != null && Fits(type, baseType))
			{
				return type;
			}

			// generic type with arguments: Ns.X`1[A, B] or Ns.X`1[[A, Asm], [B, Asm]]
			int bracket = name.IndexOf('[');
			if(bracket > 0 && name.EndsWith("]"))
			{
				Type definition = ByFullName(name.Substring(0, bracket));
				if(definition != null && definition.IsGenericTypeDefinition)
				{
					List<string> names = SplitArguments(name.Substring(bracket + 1, name.Length - bracket - 2));
					Type[] arguments = new Type[names.Count];
					for(int i = 0; i < names.Count; i++)
					{
						arguments[i] = GetType(names[i]);
						if(arguments[i] == null)
						{
							return null;
						}
					}
					try
					{
						type = definition.MakeGenericType(arguments);
						return Fits(type, baseType) ? type : null;
					}
					catch(ArgumentException)
					{
						return null;
					}
				}
			}

			// class name alone, or the end of a full name; Unity's and the game's own types are
			// preferred to the framework's (e.g. UnityEngine.Vector3 to System.Numerics.Vector3)
			Type found = null;
			int foundRank = int.MaxValue;
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				int assemblyRank = IsFrameworkAssembly(assembly) ? 4 : 0;
				foreach(Type candidate in GetTypes(assembly))
				{
					if(candidate.Name == name ||
						(candidate.FullName != null && candidate.FullName.EndsWith("." + name)))
					{
						Type closed = Close(candidate, baseType);
						if(!closed.IsGenericTypeDefinition && Fits(closed, baseType))
						{
							int rank = assemblyRank +
								(candidate.Namespace != null && candidate.Namespace.StartsWith("UnityEngine") ? 0 : 2) +
								(candidate.IsNested ? 1 : 0);
							if(rank < foundRank)
							{
								found = closed;
								foundRank = rank;
							}
						}
					}
				}
			}
			return found;
		}

		private static bool IsFrameworkAssembly(Assembly assembly)
		{
			string name = assembly.GetName().Name;
			return name.StartsWith("System") || name.StartsWith("Microsoft") ||
				name == "mscorlib" || name == "netstandard";
		}

		private static Type ByFullName(string name)
		{
			Type type = Type.GetType(name, false);
			if(type == null)
			{
				foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(name, false);
					if(type != null)
					{
						break;
					}
				}
			}
			return type;
		}

		private static IEnumerable<Type> GetTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch(ReflectionTypeLoadException ex)
			{
				List<Type> loaded = new List<Type>();
				foreach(Type type in ex.Types)
				{
					if(type != null)
					{
						loaded.Add(type);
					}
				}
				return loaded;
			}
		}

		/// <summary>
		/// Splits "A, [B, Asm], C" at the commas outside brackets; brackets around an argument
		/// and the assembly part are dropped.
		/// </summary>
		private static List<string> SplitArguments(string text)
		{
			List<string> parts = new List<string>();
			int depth = 0;
			int start = 0;
			for(int i = 0; i <= text.Length; i++)
			{
				if(i == text.Length || (text[i] == ',' && depth == 0))
				{
					string part = text.Substring(start, i - start).Trim();
					if(part.StartsWith("[") && part.EndsWith("]"))
					{
						part = part.Substring(1, part.Length - 2);
						int comma = IndexOutside(part, ',');
						if(comma >= 0)
						{
							part = part.Substring(0, comma);
						}
					}
					parts.Add(part.Trim());
					start = i + 1;
				}
				else if(text[i] == '[')
				{
					depth++;
				}
				else if(text[i] == ']')
				{
					depth--;
				}
			}
			return parts;
		}

		private static int IndexOutside(string text, char c)
		{
			int depth = 0;
			for(int i = 0; i < text.Length; i++)
			{
				if(text[i] == '[')
				{
					depth++;
				}
				else if(text[i] == ']')
				{
					depth--;
				}
				else if(text[i] == c && depth == 0)
				{
					return i;
				}
			}
			return -1;
		}


		/*
		============================================================================
		Members
		============================================================================
		*/
		/// <summary>
		/// Follows the path "a.b.c" up to its last member: instance and type become the value and
		/// type of "a.b" (instance is null for static members). Returns the last member's name, or
		/// null when a member on the way isn't found or is null.
		/// </summary>
		private static string FollowPath(string path, ref object instance, ref Type type)
		{
			if(string.IsNullOrEmpty(path) || type == null)
			{
				return null;
			}
			string[] parts = path.Split('.');
			for(int i = 0; i < parts.Length - 1; i++)
			{
				object value = null;
				FieldInfo field = type.GetField(parts[i], MemberFlags);
				if(field != null)
				{
					value = field.GetValue(field.IsStatic ? null : instance);
				}
				else
				{
					PropertyInfo property = type.GetProperty(parts[i], MemberFlags);
					if(property != null && property.CanRead && property.GetIndexParameters().Length == 0)
					{
						value = property.GetValue(property.GetGetMethod().IsStatic ? null : instance, null);
					}
					else
					{
						return null;
					}
				}
				if(value == null)
				{
					return null;
				}
				instance = value;
				type = value.GetType();
			}
			return parts[parts.Length - 1];
		}

		/// <summary>
		/// The public field with the name (or the path "a.b.field") on type; instance and type are
		/// set to the object and type that hold the field. Null when not found.
		/// </summary>
		public static FieldInfo GetField(string name, ref object instance, ref Type type)
		{
			string last = FollowPath(name, ref instance, ref type);
			return last != null ? type.GetField(last, MemberFlags) : null;
		}

		/// <summary>
		/// The public property with the name (or the path "a.b.property") on type; instance and
		/// type are set to the object and type that hold the property. Null when not found.
		/// </summary>
		public static PropertyInfo GetProperty(string name, ref object instance, ref Type type)
		{
			string last = FollowPath(name, ref instance, ref type);
			if(last != null)
			{
				try
				{
					return type.GetProperty(last, MemberFlags);
				}
				catch(AmbiguousMatchException)
				{
					foreach(PropertyInfo property in type.GetProperties(MemberFlags))
					{
						if(property.Name == last && property.GetIndexParameters().Length == 0)
						{
							return property;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The public method with the name (or the path "a.b.method") and parameter types on type;
		/// instance and type are set to the object and type that hold the method. Null when not
		/// found.
		/// </summary>
		public static MethodInfo GetMethod(string name, Type[] parameterTypes, ref object instance, ref Type type)
		{
			string last = FollowPath(name, ref instance, ref type);
			return last != null ? type.GetMethod(last, MemberFlags, null,
				parameterTypes != null ? parameterTypes : Type.EmptyTypes, null) : null;
		}
	}
}
