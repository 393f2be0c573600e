/*
 * Checks fields or properties of a class through reflection (Check Fields node): static members
 * of the class, or the members of the class's component on a game object. The check is valid when
 * every listed member is found and its value passes its check.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Reflection
{
	public class SchematicCheckFields : BaseData
	{
		[EditorHelp("Class Name", "The name of the class that contains the fields/properties.", "")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
		public string className = "";

		[EditorArray(false, "Add Field", "Adds a field/property that will be checked.", "",
			"Remove", "Removes this field/property.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Field", "The value of the field/property will be checked.", "" })]
		public SchematicFieldCheck[] field = new SchematicFieldCheck[0];

		public SchematicCheckFields()
		{
		}

		/// <summary>
		/// Whether all fields pass their checks; false without the class (or its component on the
		/// game object), or when a member isn't found.
		/// </summary>
		public bool Check(GameObject gameObject, Schematic schematic, bool isStatic)
		{
			if(className == "")
			{
				return false;
			}
			Type classType = isStatic ? TypeHandler.GetType(className) : TypeHandler.GetType(className, typeof(Component));
			if(classType == null)
			{
				Debug.LogWarning((isStatic ? "Class not found: " : "Component type not found: ") + className);
				return false;
			}
			object classInstance = null;
			if(!isStatic)
			{
				if(gameObject == null)
				{
					return false;
				}
				classInstance = gameObject.GetComponent(classType);
				if(classInstance == null)
				{
					return false;
				}
			}

			for(int i = 0; i < field.Length; i++)
			{
				if(field[i] == null)
				{
					continue;
				}
				object instance = classInstance;
				Type type = classType;
				object value = null;
				try
				{
					if(field[i].isProperty)
					{
						PropertyInfo property = TypeHandler.GetProperty(field[i].fieldName, ref instance, ref type);
						if(property == null || !property.CanRead)
						{
							Debug.LogWarning("Property not found (" + type + "): " + field[i].fieldName);
							return false;
						}
						value = property.GetValue(property.GetGetMethod().IsStatic ? null : instance, null);
					}
					else
					{
						FieldInfo info = TypeHandler.GetField(field[i].fieldName, ref instance, ref type);
						if(info == null)
						{
							Debug.LogWarning("Field not found (" + type + "): " + field[i].fieldName);
							return false;
						}
						value = info.GetValue(info.IsStatic ? null : instance);
					}
				}
				catch(Exception ex)
				{
					Debug.LogWarning("Getting field/property value failed (" + type + "): " + field[i].fieldName + "\n" + ex.Message);
					return false;
				}
				if(!field[i].Check(value, schematic))
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder(className);
			for(int i = 0; i < field.Length; i++)
			{
				builder.Append(i == 0 ? ": " : ", ").Append(field[i]);
			}
			return builder.ToString();
		}
	}
}
