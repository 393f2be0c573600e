/*
 * One parameter of a mecanim animator that the Play Mecanim Animation node sets: the parameter's
 * name and type, and the bool, int or float value it gets (a trigger is just set).
 */
using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>
	/// Holds one parameter setting. Set reads the name and value for the given schematic each time
	/// it is called, so schematic-driven values are picked up when the node runs.
	/// </summary>
	public class SchematicMecanimParameter : BaseData
	{
		[EditorHelp("Parameter Name", "The name of the parameter.", "")]
		[EditorInfo(expandWidth = true)]
		public SchematicString name = new SchematicString();

		[EditorHelp("Parameter Type", "Select the type of the parameter:\n- Bool: A bool parameter.\n- Int: An int parameter.\n- Float: A float parameter.\n- Trigger: A trigger parameter, it will be set.", "")]
		public MecanimParameterType type = MecanimParameterType.Bool;

		/// <summary>
		/// May be null; Set then sends false to the animator and ToString shows nothing after the
		/// equals sign.
		/// </summary>
		[EditorHelp("Bool Value", "The value the bool parameter will be set to.", "")]
		[EditorLayout("type", MecanimParameterType.Bool, endCheckGroup = true, autoInit = true)]
		public SchematicBool boolValue;

		/// <summary>
		/// Shared by the Int and Float types. For Int, Set casts to int, which truncates toward
		/// zero, so 2.7 becomes 2 and -2.7 becomes -2. If null, Set sends 0.
		/// </summary>
		[EditorHelp("Value", "The value the int or float parameter will be set to.\nAn int parameter uses the value converted to an integer value.", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MecanimParameterType.Int, MecanimParameterType.Float }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public SchematicFloat floatValue;

		public SchematicMecanimParameter()
		{
		}

		/// <summary>
		/// Sets the parameter on the animator; an empty name changes nothing.
		/// </summary>
		public void Set(Animator animator, Schematic schematic)
		{
			// The name is read before the guard, so it is evaluated even when the animator is
			// null.
			string parameterName = name.GetValue(schematic);
			if(animator == null || string.IsNullOrEmpty(parameterName))
			{
				return;
			}
			if(MecanimParameterType.Bool == type)
			{
				animator.SetBool(parameterName, boolValue != null && boolValue.GetValue(schematic));
			}
			else if(MecanimParameterType.Int == type)
			{
				animator.SetInteger(parameterName, floatValue != null ? (int)floatValue.GetValue(schematic) : 0);
			}
			else if(MecanimParameterType.Float == type)
			{
				animator.SetFloat(parameterName, floatValue != null ? floatValue.GetValue(schematic) : 0);
			}
			else if(MecanimParameterType.Trigger == type)
			{
				// A trigger ignores both value fields.
				animator.SetTrigger(parameterName);
			}
		}

		public override string ToString()
		{
			if(MecanimParameterType.Bool == type)
			{
				return name + " = " + (boolValue != null ? boolValue.ToString() : "");
			}
			else if(MecanimParameterType.Trigger == type)
			{
				return name + " (Trigger)";
			}
			// The Int and Float types end up here and show floatValue.
			return name + " = " + (floatValue != null ? floatValue.ToString() : "");
		}
	}
}
