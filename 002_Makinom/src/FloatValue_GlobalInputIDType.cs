/*
 * Returns Maki.Control.InputID as a float and ignores the call; FloatValue_LocalInputIDType reads
 * the ID carried by the call instead.
 */
using UnityEngine;

namespace Makinom
{
	// Global input ID.
	// The global input ID.

	[EditorSettingInfo("Global Input ID", "The current global input ID.", "", listName = "Input/Global Input ID")]
	public class FloatValue_GlobalInputIDType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_GlobalInputIDType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return Maki.Control.InputID;
		}
		
		public override string ToString()
		{
			return "Global input ID";
		}
	}
}
