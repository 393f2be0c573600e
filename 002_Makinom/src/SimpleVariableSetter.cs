using System;
using System.Text;

using Makinom;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A setter for variables with simplyfied editor.
	/// </summary>
	public class SimpleVariableSetter : BaseData
	{
		/// <summary>
		/// The variables that will be set.
		/// </summary>
		[EditorArray(false, "Add Variable", "Adds a variable to the list.", "", "Remove", "Removes the variable from the list.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[]{"Change Variable", "Define the variable that will be changed.", ""})]
		public SimpleChangeVariable[] variable = new SimpleChangeVariable[0];
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.SimpleVariableSetter"/> class.
		/// </summary>
		public SimpleVariableSetter()
		{
		}
		
		/// <summary>
		/// Sets the variables.
		/// </summary>
		/// <param name="handler">The variable handler that will be changed.</param>
		/// <param name="call">The data using this data type.</param>
		public void SetVariables(VariableHandler handler, DataCall call)
		{
			if(handler != null)
			{
				for(int i = 0; i < variable.Length; i++)
				{
					variable[i].Change(handler, call);
				}
			}
		}
		

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Makinom.SimpleVariableSetter"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="Makinom.SimpleVariableSetter"/>.
		/// </returns>
		public override string ToString ()
		{
			StringBuilder b = new StringBuilder();

			for(int i = 0; i < variable.Length; i++)
			{
				if(i > 0)
				{
					b.Append(", ");
				}
			
				b.Append(variable[i].ToString());
			}
			
			return b.ToString();
		}
	}
}
