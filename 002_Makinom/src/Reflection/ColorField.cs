/*
 * Names a color field or property of a component class, so that nodes can find the components by
 * the class name and set (or read, for fading) the color through reflection. Members of type Color
 * and Color32 are supported.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Makinom.Reflection
{
	public class ColorField : BaseData
	{
		[EditorHelp("Class Name", "The name of the component class that contains the field/property.", "")]
		[EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
		public string className = "";

		[EditorHelp("Field Name", "The name of the color field/property that will be used.", "")]
		[EditorInfo(expandWidth = true, isFieldField = true, reflectionFieldName = "className", reflectionPropertyFieldName = "isProperty", reflectionBaseType = typeof(Component))]
		public string fieldName = "";

		[EditorHelp("Is Property", "Uses a property.\nIf disabled, a field will be used.", "")]
		public bool isProperty = false;

		public ColorField()
		{
		}

		/// <summary>
		/// Sets the color member of a component; a missing member or component changes nothing.
		/// </summary>
		public void SetColor(Component component, Color color)
		{
			if (component == null)
			{
				return;
			}
			if (isProperty)
			{
				PropertyInfo property = component.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
				if (property != null && property.CanWrite)
				{
					object value = ToMemberType(property.PropertyType, color);
					if (value != null)
					{
						property.SetValue(component, value, null);
					}
				}
			}
			else
			{
				FieldInfo field = component.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
				if (field != null)
				{
					object value = ToMemberType(field.FieldType, color);
					if (value != null)
					{
						field.SetValue(component, value);
					}
				}
			}
		}

		/// <summary>
		/// Gets the color member of a component; white when there is no such member.
		/// </summary>
		public Color GetColor(Component component)
		{
			object value = null;
			if (component != null)
			{
				if (isProperty)
				{
					PropertyInfo property = component.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
					if (property != null && property.CanRead)
					{
						value = property.GetValue(component, null);
					}
				}
				else
				{
					FieldInfo field = component.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
					if (field != null)
					{
						value = field.GetValue(component);
					}
				}
			}
			if (value is Color)
			{
				return (Color)value;
			}
			else if (value is Color32)
			{
				return (Color)(Color32)value;
			}
			return Color.white;
		}

		private static object ToMemberType(Type type, Color color)
		{
			if (type == typeof(Color))
			{
				return color;
			}
			else if (type == typeof(Color32))
			{
				return (Color32)color;
			}
			return null;
		}
	}
}
