/*
 * Reads one axis of a Vector3 variable from the first handler found for the call. The vector
 * starts as zero, so when no handler is found any axis gives 0. GetUsedHandlers reports the
 * handlers this variable setting refers to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Vector3 variable.
	// The axis of a Vector3 variable.

	[EditorSettingInfo("Vector3 Variable", "The axis of a Vector3 variable.", "", listName = "Variable/Vector3")]
	public class FloatValue_Vector3VariableType : FloatValue_BaseType
	{
		// Variables.
		
		public BaseVariableGet variable = new BaseVariableGet();


		[EditorHelp(	"Axis",
		            "Select the axis of the Vector3 that will be used.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;


		// Constructors.
		
		public FloatValue_Vector3VariableType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			Vector3 found = Vector3.zero;
			VariableHandler handler = variable.GetFirstHandler(call);
			if (null != handler)
			{
				found = variable.GetVector3(call, handler, variable.key.GetValue(call));
			}
			
			// Picks the component named by axisType, e.g. a stored (1, 2, 3) with axis Y gives 2;
			// any other axis value gives 0.
			if (AxisType.X == axisType)
			{
				return found.x;
			}
			else
			if (AxisType.Y == axisType)
			{
				return found.y;
			}
			else
			if (AxisType.Z == axisType)
			{
				return found.z;
			}
			return 0;
		}
		
		public override void GetUsedHandlers(ref List<VariableHandler> list, DataCall call)
		{
			variable.GetHandlers(ref list, call);
		}
		
		public override string ToString()
		{
			return variable + "." + axisType;
		}
	}
}
