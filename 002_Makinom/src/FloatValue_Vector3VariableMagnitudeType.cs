using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// The magnitude (length) of a Vector3 variable.
	/// </summary>
	[EditorSettingInfo ("Vector3 Variable Magnitude", "The magnitude (length) of a Vector3 variable.", 
						listName = "Variable/Vector3 Magnitude")]
	public class FloatValue_Vector3VariableMagnitudeType : FloatValue_BaseType
	{
		/// <summary>
		/// Uses the square magnitude instead of the magnitude.
		/// </summary>
		[EditorHelp ("Square Magnitude", "Uses the square magnitude instead of the magnitude.\n" +
					 "The square magnitude is the squared length of the Vector3 value.")]
		public bool isSquareMagnitude = false;
		
		/// <summary>
		/// The Vector3 variable.
		/// </summary>
		public BaseVariableGet variable = new BaseVariableGet();
		
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>Value.</returns>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			Vector3 value = Vector3.zero;
			VariableHandler handler = variable.GetFirstHandler(call);
			if (handler != null)
			{
				value = variable.GetVector3(call, handler, variable.key.GetValue(call));
			}
			return isSquareMagnitude ? value.sqrMagnitude : value.magnitude;
		}
		
		
		/// <summary>
		/// Gets the variable handlers used in this setting.
		/// </summary>
		/// <param name="list">List where handlers are added.</param>
		/// <param name="call">Internal data.</param>
		public override void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			variable.GetHandlers(ref list, call);
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return variable + "." + (isSquareMagnitude ? "sqrMagnitude" : "magnitude");
		}
	}
}
