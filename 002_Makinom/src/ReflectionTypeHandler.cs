/*
 * Creates data classes named by type strings (the settings classes that type fields name) and
 * lists the fields a data class stores (its public instance fields, base class fields first, in
 * declaration order). Types and field lists are cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Makinom
{
	public class ReflectionTypeHandler
	{
		private static ReflectionTypeHandler instance;

		private static object instanceLock = new object();

		private Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		private ReflectionTypeHandler()
		{
		}

		public static ReflectionTypeHandler Instance
		{
			get
			{
				if(instance == null)
				{
					lock(instanceLock)
					{
						if(instance == null)
						{
							instance = new ReflectionTypeHandler();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// The type string of a class: its full name, or for a generic class the full name of its
		/// generic definition (e.g. "Makinom.AssetSource`1").
		/// </summary>
		public static string GetGenericTypeName(Type type)
		{
			if(type == null)
			{
				return "";
			}
			if(type.IsGenericType)
			{
				type = type.GetGenericTypeDefinition();
			}
			return type.FullName != null ? type.FullName : type.ToString();
		}

		/// <summary>
		/// Whether the type string names the type (as Type.ToString(), the full name or the generic
		/// type name).
		/// </summary>
		public static bool IsTypeName(Type type, string name)
		{
			return type != null && !string.IsNullOrEmpty(name) &&
				(name == type.ToString() || name == type.FullName || name == GetGenericTypeName(type));
		}

		/// <summary>
		/// A new instance of the class the type string names, which must be a non-abstract class
		/// that is (or derives from) baseType; a generic definition is closed with baseType's
		/// generic arguments. Null when there is no such class or it can't be created.
		/// </summary>
		public object CreateInstance(string typeName, Type baseType)
		{
			Type type = TypeHandler.GetType(typeName, baseType);
			if(type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				return null;
			}
			return CreateInstance(type);
		}

		/// <summary>
		/// A new instance of the type through its parameterless constructor (public or not), or
		/// null when it has none or the constructor fails.
		/// </summary>
		public static object CreateInstance(Type type)
		{
			if(type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				return null;
			}
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch(MissingMethodException)
			{
				return null;
			}
			catch(TargetInvocationException)
			{
				return null;
			}
		}

		/// <summary>
		/// The fields a data class stores: its public instance fields that aren't read-only, those
		/// of base classes first, each class's fields in declaration order; a field hidden by a
		/// field of the same name in a derived class is left out.
		/// </summary>
		public FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] result;
			lock(this.fields)
			{
				if(this.fields.TryGetValue(type, out result))
				{
					return result;
				}
			}

			List<Type> hierarchy = new List<Type>();
			for(Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				hierarchy.Insert(0, t);
			}
			List<FieldInfo> list = new List<FieldInfo>();
			HashSet<string> names = new HashSet<string>();
			// derived classes first to find hidden fields, then ordered base first
			List<FieldInfo>[] perType = new List<FieldInfo>[hierarchy.Count];
			for(int i = hierarchy.Count - 1; i >= 0; i--)
			{
				FieldInfo[] declared = hierarchy[i].GetFields(
					BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				Array.Sort(declared, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
				perType[i] = new List<FieldInfo>();
				for(int j = 0; j < declared.Length; j++)
				{
					if(!declared[j].IsInitOnly && names.Add(declared[j].Name))
					{
						perType[i].Add(declared[j]);
					}
				}
			}
			for(int i = 0; i < perType.Length; i++)
			{
				list.AddRange(perType[i]);
			}
			result = list.ToArray();

			lock(this.fields)
			{
				this.fields[type] = result;
			}
			return result;
		}
	}
}
