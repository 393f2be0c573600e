/*
 * Changes fields or properties of a class through reflection (Change Fields node): static members
 * of the class, or the members of the class's component on a game object. Each entry names a
 * member and the value it's set to; the value is converted to the member's type. ConvertValue is
 * the conversion the reflection calls share.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Reflection
{
	public class SchematicChangeFields : BaseData
	{
		[EditorHelp("Class Name", "The name of the class that contains the fields/properties.", "")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
		public string className = "";

		[EditorArray(false, "Add Field", "Adds a field/property that will be changed.", "",
			"Remove", "Removes this field/property.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Field", "The field/property will be set to the defined value.", "" })]
		public SchematicFieldChange[] field = new SchematicFieldChange[0];

		public SchematicChangeFields()
		{
		}

		/// <summary>
		/// Sets the fields, static ones of the class or those of the class's component on the game
		/// object (nothing happens without such a component). Members that aren't found or can't
		/// take the value are logged and skipped.
		/// </summary>
		public void Change(GameObject gameObject, Schematic schematic, bool isStatic)
		{
			if(className == "")
			{
				return;
			}
			Type classType = isStatic ? TypeHandler.GetType(className) : TypeHandler.GetType(className, typeof(Component));
			if(classType == null)
			{
				Debug.LogWarning((isStatic ? "Class not found: " : "Component type not found: ") + className);
				return;
			}
			object classInstance = null;
			if(!isStatic)
			{
				if(gameObject == null)
				{
					return;
				}
				classInstance = gameObject.GetComponent(classType);
				if(classInstance == null)
				{
					return;
				}
			}

			for(int i = 0; i < field.Length; i++)
			{
				if(field[i] == null || field[i].fieldName == "")
				{
					continue;
				}
				object instance = classInstance;
				Type type = classType;
				try
				{
					if(field[i].isProperty)
					{
						PropertyInfo property = TypeHandler.GetProperty(field[i].fieldName, ref instance, ref type);
						if(property != null && property.CanWrite)
						{
							property.SetValue(property.GetSetMethod().IsStatic ? null : instance,
								ConvertValue(field[i].GetValue(schematic), property.PropertyType), null);
						}
						else
						{
							Debug.LogWarning("Property not found (" + type + "): " + field[i].fieldName);
						}
					}
					else
					{
						FieldInfo info = TypeHandler.GetField(field[i].fieldName, ref instance, ref type);
						if(info != null)
						{
							info.SetValue(info.IsStatic ? null : instance,
								ConvertValue(field[i].GetValue(schematic), info.FieldType));
						}
						else
						{
							Debug.LogWarning("Field not found (" + type + "): " + field[i].fieldName);
						}
					}
				}
				catch(Exception ex)
				{
					Debug.LogWarning("Changing field/property failed (" + type + "): " + field[i].fieldName + "\n" + ex.Message);
				}
			}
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

		/// <summary>
		/// The value as the type: unchanged when it already is one, an enum from its int value or
		/// name, the text of the value for a string, otherwise a number or bool converted
		/// (invariant culture). Throws when the value can't be converted.
		/// </summary>
		public static object ConvertValue(object value, Type type)
		{
			if(type == null || value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if(type.IsByRef)
			{
				type = type.GetElementType();
			}
			if(type.IsEnum)
			{
				if(value is string)
				{
					return Enum.Parse(type, (string)value, true);
				}
				return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if(type == typeof(string))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			Type underlying = Nullable.GetUnderlyingType(type);
			return Convert.ChangeType(value, underlying != null ? underlying : type, CultureInfo.InvariantCulture);
		}
	}
}
