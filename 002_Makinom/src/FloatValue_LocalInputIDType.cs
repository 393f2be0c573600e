/*
 * Returns the input ID carried by the DataCall as a float, so different callers can get different
 * IDs; FloatValue_GlobalInputIDType reads the shared global one instead.
 */
using UnityEngine;

namespace Makinom
{
	// Local input ID.
	// The locally used input ID.

	[EditorSettingInfo("Local Input ID", "The locally used input ID (e.g. in a schematic or formula called by a schematic).", "", listName = "Input/Local Input ID")]
	public class FloatValue_LocalInputIDType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_LocalInputIDType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return call.inputID;
		}
		
		public override string ToString()
		{
			return "Local input ID";
		}
	}
}
