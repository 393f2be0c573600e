using System;
using System.Collections.Generic;
using System.Text;

using Makinom;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A setter for variables.
	/// </summary>
	public class VariableSetter : BaseData
	{
		/// <summary>
		/// The variables that will be set.
		/// </summary>
		[EditorArray(false, "Add Variable", "Adds a variable to the list.", "", "Remove", "Removes the variable from the list.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[]{"Change Variable", "Define the variable that will be changed.", ""})]
		public ChangeVariable[] variable = new ChangeVariable[0];
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.VariableSetter"/> class.
		/// </summary>
		public VariableSetter()
		{
		}
		
		
		/// <summary>
		/// Sets the variables.
		/// </summary>
		/// <param name="call">The data using this data type.</param>
		public void SetVariables(DataCall call)
		{
			if(variable.Length > 0)
			{
				List<VariableHandler> handlers = null;
				
				for(int i = 0; i < variable.Length; i++)
				{
					variable[i].Change(call, ref handlers);
				}
			
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
		}
		
		/// <summary>
		/// Sets the variables.
		/// </summary>
		/// <param name="call">The data using this data type.</param>
		/// <param name="handlers">All changed variable handlers.</param>
		public void SetVariables(DataCall call, ref List<VariableHandler> handlers)
		{
			for(int i = 0; i < variable.Length; i++)
			{
				variable[i].Change(call, ref handlers);
			}
		}
		
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Makinom.VariableSetter"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="Makinom.VariableSetter"/>.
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
