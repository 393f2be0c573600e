/*
 * Tests whether a variable list under a key holds a given value, looking through every variable
 * handler picked by variable. The value's type selects which field supplies the value and which
 * Lists.Contains overload runs; Int, Float and Axis Vector3 all read floatValue. The check passes
 * as soon as one handler with lists contains the value. ToString builds a readable "variable ?
 * value" text for debugging.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Makinom.Schematics
{
	/// <summary>
	/// Schematic variable list contains a value.
	/// </summary>
	public class SchematicVariableListContains : BaseData
	{
		public SchematicVariable variable = new SchematicVariable();
		[EditorInfo(separator = true)]
		[EditorHelp("Type", "Select the type of the variable:" + "\n" +
		                    "- String: A string variable." + "\n" +
		                    "- Bool: A bool variable." + "\n" +
		                    "- Int: An int variable." + "\n" +
		                    "- Float: A float variable." + "\n" +
		                    "- Vector3: A Vector3 variable." + "\n" +
		                    "- Axis Vector3: A single axis of a Vector3 variable." + "\n" +
		                    "Please note that 'Float', 'Vector3' and 'Axis Vector3' checks for the approximate value.", "")]
		public VariableType type = VariableType.String;
		[EditorLayout("type", VariableType.String, endCheckGroup = true, autoInit = true)]
		[EditorHelp("String Value", "The string value used for the check.", "")]
		public SchematicString stringValue = new SchematicString();
		[EditorLayout("type", VariableType.Bool, endCheckGroup = true, autoInit = true)]
		[EditorInfo(separator = true, titleLabel = "Bool Value")]
		public SchematicBool boolValue;
		/// <summary>
		/// Shared by Int, Float and Axis Vector3; for Int the value is truncated by the cast in
		/// Check.
		/// </summary>
		[EditorLayout(new string[] { "type", "type", "type" }, new object[] { VariableType.Int, VariableType.Float, VariableType.AxisVector3 }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		[EditorHelp("Check Value", "The value used for the check.", "")]
		public SchematicFloat floatValue;
		[EditorLayout("type", VariableType.Vector3, endCheckGroup = true, autoInit = true)]
		[EditorInfo(separator = true, titleLabel = "Vector3 Value")]
		public SchematicVector3 vector3Value;
		[EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be checked.", "")]
		public AxisType axisType = AxisType.X;

		/// <summary>
		/// Check this condition for the specified schematic.
		/// </summary>
		public bool Check(Schematic schematic)
		{
			// The key is evaluated once, before the loop, and used for every handler.
			string key = variable.key.GetValue(schematic);
			// The handler list goes to Maki.Pooling.VariableHandlerLists on both exits, the early
			// true return and the final false.
			List<VariableHandler> handlers = variable.GetHandlers(schematic);

			for (int i = 0; i < handlers.Count; i++)
			{
				// Handlers without lists are skipped, so the result is false if no handler has
				// lists or there are no handlers at all.
				if (handlers[i].HasLists)
				{
					if (type == VariableType.String)
					{
						if (handlers[i].Lists.Contains(key, stringValue.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Bool == type)
					{
						if (handlers[i].Lists.Contains(key, boolValue.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Int == type)
					{
						// The (int) cast truncates toward zero, so 2.7 checks for 2 and -2.7
						// checks for -2.
						if (handlers[i].Lists.Contains(key, (int)floatValue.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Float == type)
					{
						// The compared value is evaluated again for each handler inside the loop.
						if (handlers[i].Lists.Contains(key, floatValue.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Vector3 == type)
					{
						if (handlers[i].Lists.Contains(key, vector3Value.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.AxisVector3 == type)
					{
						// Only the component named by axisType is compared against floatValue.
						if (handlers[i].Lists.Contains(key, axisType, floatValue.GetValue(schematic)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
				}
			}

			// Reached when no handler matched, including when type is none of the six handled
			// values.
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			return false;
		}

		/// <summary>
		/// Converts to string, used for debugging.
		/// </summary>
		public void ToString(ref StringBuilder builder)
		{
			// The output is the variable, then " ? ", then the value. For Axis Vector3 it appends
			// the axis, a space, then floatValue; Int and Float print the same field.
			builder.Append(variable.ToString()).Append(" ? ");
			
			if (type == VariableType.String)
			{
				builder.Append(stringValue.ToString());
			}
			else if (VariableType.Bool == type)
			{
				builder.Append(boolValue.ToString());
			}
			else if (VariableType.Int == type)
			{
				builder.Append(floatValue.ToString());
			}
			else if (VariableType.Float == type)
			{
				builder.Append(floatValue.ToString());
			}
			else if (VariableType.Vector3 == type)
			{
				builder.Append(vector3Value.ToString());
			}
			else if (VariableType.AxisVector3 == type)
			{
				builder.Append(axisType).Append(" ").Append(floatValue.ToString());
			}
		}
		
		/// <summary>
		/// Converts to string, used for debugging.
		/// </summary>
		public override string ToString()
		{
			// Builds the text through the ref overload, so both overloads share one format.
			StringBuilder builder = new StringBuilder();
			ToString(ref builder);
			return builder.ToString();
		}
	}
}
