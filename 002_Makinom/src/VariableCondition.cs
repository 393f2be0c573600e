/*
 * Evaluates lists of variable conditions with an all-or-one rule. The plain form, the full form
 * and the named template all run the same loop. In that loop, Needed.One succeeds at the first
 * valid check, and Needed.All fails at the first invalid one. All three can also gather the
 * variable handlers their checks use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Makinom
{
    public class SimpleVariableCondition : BaseData
    {
		[EditorHelpAttribute("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
		[EditorInfoAttribute(isEnumToolbar=true, toolbarWidth = 75)]
        public Needed needed = Needed.All;
        
		[EditorArrayAttribute(false, "Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "", isMove=true, isCopy=true, foldout=true,
		foldoutText = new string [] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
        public CheckVariableBase[] variable = new CheckVariableBase[0];
        
        
        public SimpleVariableCondition()
        {
        }
        
		/// <summary>
		/// Stops at the first result that settles the outcome. For example, with One and checks
		/// that give false, true, false, the method returns true at the second check, and the third
		/// is never evaluated. An empty array is always true, whatever needed says.
		/// </summary>
		public bool CheckVariables (DataCall call)
		{
			if (variable.Length > 0)
			{
				for (int i = 0; i < variable.Length; i ++)
				{
					if (variable[i].Check (call))
					{
						if (Needed.One == needed)
							return true;
					}
					else if (needed == Needed.All)
						return false;
				}
				
				// The loop has finished without an early return. With All, every check passed.
				// With One, no check passed.
				if (needed == Needed.All)
					return true;
					
				else return false;
			}
			else return true;
		}
		
		/// <summary>
		/// Appends to the caller's list, which is passed by ref, and never clears it first.
		/// </summary>
		public void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			for (int i = 0; i < variable.Length; i ++)
			{
				variable[i].variable.GetHandlers (ref list, call);
			}
		}
	}

    public class VariableCondition : BaseData
    {
		[EditorHelpAttribute("Needed", "Either all or just one of the variable conditions needs to be true.", "")]
		[EditorInfoAttribute(isEnumToolbar=true, toolbarWidth = 75)]
        public Needed needed = Needed.All;
        
		[EditorArrayAttribute(false, "Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "", isMove=true, isCopy=true, foldout=true,
		foldoutText = new string [] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
        public CheckVariable[] variable = new CheckVariable[0];
        
        public VariableCondition()
        {
        }
		
		/// <summary>
		/// Joins the summary of each condition with ", " and gives an empty string when there are
		/// no conditions.
		/// </summary>
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < variable.Length; i ++)
			{
				if (i > 0)
					sb.Append (", ");

				sb.Append (variable[i].ToString ());
			}
			return sb.ToString ();
		}
        
		/// <summary>
		/// Follows the same rules as SimpleVariableCondition.CheckVariables: it stops early, and an
		/// empty array counts as true.
		/// </summary>
		public bool CheckVariables (DataCall call)
		{
			if (variable.Length > 0)
			{
				for (int i = 0; i < variable.Length; i ++)
				{
					if (variable[i].Check (call))
					{
						if (Needed.One == needed)
							return true;
					}
					else if (needed == Needed.All)
						return false;
				}
				
				if (needed == Needed.All)
					return true;
					
				else return false;
			}
			else return true;
		}
		
		public void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			for (int i = 0; i < variable.Length; i ++)
			{
				variable[i].GetUsedHandlers (ref list, call);
			}
		}
	}

    /// <summary>
    /// Unlike the two classes above, this one carries its own name and is looked up by index.
    /// </summary>
    public class VariableConditionTemplate : BaseIndexData
    {
		[EditorHelpAttribute("Name", "The name of the variable condition template.", "")]
		[EditorInfoAttribute("Template Settings", "Define the name of this variable condition template.", "", expandWidth=true)]
		public string name = "";
		
		[EditorHelpAttribute("Needed", "Either all or just one of the variable conditions needs to be true.", "")]
		[EditorInfoAttribute(endFoldout=true, separator=true, isEnumToolbar=true, toolbarWidth = 75)]
		public Needed needed = Needed.All;
		
		[EditorArrayAttribute(false, "Add Variable Condition", "Adds a new variable condition to this template.", "", "Remove", "Removes the variable condition from the template.", "", 
		isMove=true, isCopy=true, foldout=true,foldoutText = new string [] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
        public CheckVariable[] variable = new CheckVariable[0];


        public VariableConditionTemplate()
        {
        }
		
		public VariableConditionTemplate(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// The base data is applied first. If a nested "condition" object is present, it is run
		/// through this same method, so its values are applied on top of the outer ones.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("condition"))
        	{
				SetData (data.GetFile("condition"));
        	}
		}

		public override string Name
		{
        	get {
                return name;
            }
		}
        
		/// <summary>
		/// An empty template always passes. Otherwise the rules for All and One match the other
		/// condition classes.
		/// </summary>
		public bool Check (DataCall call)
		{
			if (variable.Length > 0)
			{
				for (int i = 0; i < variable.Length; i ++)
				{
					if (variable[i].Check (call))
					{
						if (Needed.One == needed)
							return true;
					}
					else if (needed == Needed.All)
						return false;
				}
				
				if (needed == Needed.All)
					return true;
					
				else return false;
			}
			else return true;
		}
		
		public void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			for (int i = 0; i < variable.Length; i ++)
			{
				variable[i].GetUsedHandlers (ref list, call);
			}
		}
	}
}    
