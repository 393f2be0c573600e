/*
 * Writes a data class's public instance fields into a data object and reads them back, and
 * copies data classes through that form.
 *
 * Each field is stored under its name: values of the kinds a DataObject holds (see DataObject.cs),
 * nested data classes (IBaseData) as nested data objects, arrays of them as data object arrays.
 * A nested object whose class isn't the field's (or array's element) type carries its class name
 * in the string TYPE; reading creates that class (through ReflectionTypeHandler) unless the field
 * already holds one. A field whose class is chosen by another field (EditorInfo settingAutoSetup,
 * e.g. FloatValue's type and settings) doesn't carry TYPE: after the naming field is read,
 * EditorAutoSetup(field name) creates the class, and the nested data is then read into it.
 * Reading leaves fields without a value in the data as they are; null values (strings, arrays,
 * nested objects, assets) are stored and read back as null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Makinom
{
	public static class DataSerializer
	{
		/// <summary>
		/// The key of the class name in a nested data object whose class isn't the declared one.
		/// </summary>
		public const string TYPE = "_type";

		private class FieldPlan
		{
			public FieldInfo[] fields;
			// per field: the field EditorAutoSetup is called for after this field was read, or null
			public string[] autoSetup;
			// fields whose class another field chooses
			public HashSet<string> autoTargets = new HashSet<string>();
		}

		private static Dictionary<Type, FieldPlan> plans = new Dictionary<Type, FieldPlan>();

		// nesting depth of GetDataObject, against objects that hold themselves
		[ThreadStatic]
		private static int depth;

		private const int MaxDepth = 128;

		private static FieldPlan GetPlan(Type type)
		{
			FieldPlan plan;
			lock(plans)
			{
				if(plans.TryGetValue(type, out plan))
				{
					return plan;
				}
			}
			plan = new FieldPlan();
			plan.fields = ReflectionTypeHandler.Instance.GetFields(type);
			plan.autoSetup = new string[plan.fields.Length];
			for(int i = 0; i < plan.fields.Length; i++)
			{
				object[] attributes = plan.fields[i].GetCustomAttributes(typeof(EditorInfoAttribute), true);
				for(int j = 0; j < attributes.Length; j++)
				{
					string target = ((EditorInfoAttribute)attributes[j]).settingAutoSetup;
					if(!string.IsNullOrEmpty(target))
					{
						plan.autoSetup[i] = target;
						plan.autoTargets.Add(target);
					}
				}
			}
			lock(plans)
			{
				plans[type] = plan;
			}
			return plan;
		}

		private static bool IsDataType(Type type)
		{
			return typeof(IBaseData).IsAssignableFrom(type);
		}

		private static bool IsDataArrayType(Type type)
		{
			return type.IsArray && type.GetArrayRank() == 1 && IsDataType(type.GetElementType());
		}


		/*
		============================================================================
		Writing
		============================================================================
		*/
		/// <summary>
		/// The public instance fields of the object as a data object.
		/// </summary>
		public static DataObject GetDataObject(IBaseData instance)
		{
			DataObject data = new DataObject();
			if(instance != null)
			{
				if(depth >= MaxDepth)
				{
					Debug.LogWarning("Data of " + instance.GetType() + " nested too deep, left out.");
					return data;
				}
				depth++;
				try
				{
					FieldPlan plan = GetPlan(instance.GetType());
					for(int i = 0; i < plan.fields.Length; i++)
					{
						FieldInfo field = plan.fields[i];
						WriteValue(data, field.Name, field.FieldType, field.GetValue(instance),
							!plan.autoTargets.Contains(field.Name));
					}
				}
				finally
				{
					depth--;
				}
			}
			return data;
		}

		private static void WriteValue(DataObject data, string key, Type declared, object value, bool writeType)
		{
			if(IsDataType(declared) ||
				(value is IBaseData && (declared == typeof(object) || declared.IsInterface)))
			{
				data.Set<DataObject>(key, value != null ?
					GetNestedData((IBaseData)value, declared, writeType) : null);
			}
			else if(IsDataArrayType(declared))
			{
				Array array = value as Array;
				DataObject[] nested = null;
				if(array != null)
				{
					Type elementType = declared.GetElementType();
					nested = new DataObject[array.Length];
					for(int i = 0; i < nested.Length; i++)
					{
						IBaseData element = array.GetValue(i) as IBaseData;
						if(element != null)
						{
							nested[i] = GetNestedData(element, elementType, true);
						}
					}
				}
				data.Set<DataObject>(key, nested);
			}
			else
			{
				data.SetValue(key, declared, value);
			}
		}

		private static DataObject GetNestedData(IBaseData value, Type declared, bool writeType)
		{
			DataObject nested = value.GetData();
			if(nested != null && writeType && value.GetType() != declared && !nested.Contains<string>(TYPE))
			{
				nested.Set<string>(TYPE, ReflectionTypeHandler.GetGenericTypeName(value.GetType()));
				nested.MoveStringToFront(TYPE);
			}
			return nested;
		}


		/*
		============================================================================
		Reading
		============================================================================
		*/
		/// <summary>
		/// Reads the object's public instance fields from the data object. Fields without a value
		/// in the data keep theirs. (For a struct, only the boxed copy passed in changes.)
		/// </summary>
		public static void SetDataObject(DataObject data, IBaseData instance)
		{
			if(data == null || instance == null)
			{
				return;
			}
			FieldPlan plan = GetPlan(instance.GetType());
			for(int i = 0; i < plan.fields.Length; i++)
			{
				if(ReadField(data, instance, plan.fields[i], plan.autoTargets.Contains(plan.fields[i].Name)) &&
					plan.autoSetup[i] != null)
				{
					instance.EditorAutoSetup(plan.autoSetup[i]);
				}
			}
		}

		private static bool ReadField(DataObject data, object instance, FieldInfo field, bool isAutoTarget)
		{
			Type type = field.FieldType;
			if(IsDataType(type))
			{
				object stored;
				if(!data.TryGet(field.Name, typeof(DataObject), out stored))
				{
					return false;
				}
				DataObject nested = stored as DataObject;
				if(nested == null)
				{
					if(type.IsValueType)
					{
						return false;
					}
					field.SetValue(instance, null);
					return true;
				}
				object current = GetInstance(field.GetValue(instance), type, nested, isAutoTarget);
				if(current == null)
				{
					return false;
				}
				((IBaseData)current).SetData(nested);
				field.SetValue(instance, current);
				return true;
			}
			else if(IsDataArrayType(type))
			{
				Array stored;
				if(!data.TryGetArray(field.Name, typeof(DataObject), out stored))
				{
					return false;
				}
				if(stored == null)
				{
					field.SetValue(instance, null);
					return true;
				}
				Type elementType = type.GetElementType();
				Array old = field.GetValue(instance) as Array;
				Array array = Array.CreateInstance(elementType, stored.Length);
				for(int i = 0; i < array.Length; i++)
				{
					DataObject nested = (DataObject)stored.GetValue(i);
					if(nested != null)
					{
						object current = GetInstance(old != null && i < old.Length ? old.GetValue(i) : null,
							elementType, nested, false);
						if(current != null)
						{
							((IBaseData)current).SetData(nested);
							array.SetValue(current, i);
						}
					}
				}
				field.SetValue(instance, array);
				return true;
			}
			else
			{
				object value;
				if(data.TryGet(field.Name, type, out value))
				{
					if(value == null && type.IsValueType)
					{
						return false;
					}
					field.SetValue(instance, value);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The object the nested data is read into: the current one, unless the data names
		/// another class (and no other field chooses the class), else a new one of the declared
		/// type. Null when none can be had.
		/// </summary>
		private static object GetInstance(object current, Type declared, DataObject nested, bool isAutoTarget)
		{
			string typeName = null;
			nested.Get<string>(TYPE, ref typeName);
			if(!string.IsNullOrEmpty(typeName) && (current == null || !isAutoTarget) &&
				(current == null || !ReflectionTypeHandler.IsTypeName(current.GetType(), typeName)))
			{
				object created = ReflectionTypeHandler.Instance.CreateInstance(typeName, declared);
				if(created != null)
				{
					current = created;
				}
			}
			if(current == null)
			{
				current = ReflectionTypeHandler.CreateInstance(declared);
			}
			return current;
		}


		/*
		============================================================================
		Copying
		============================================================================
		*/
		/// <summary>
		/// A new object of the instance's class (of type when the instance's class isn't one),
		/// filled with the instance's data through GetData and SetData.
		/// </summary>
		public static T CopyInstance<T>(T instance, Type type)
		{
			if(instance == null)
			{
				return default(T);
			}
			Type copyType = instance.GetType();
			if(type != null && !type.IsAssignableFrom(copyType))
			{
				copyType = type;
			}
			object copy = ReflectionTypeHandler.CreateInstance(copyType);
			IBaseData source = instance as IBaseData;
			IBaseData target = copy as IBaseData;
			if(source != null && target != null)
			{
				target.SetData(source.GetData());
			}
			return copy is T ? (T)copy : default(T);
		}
	}
}
