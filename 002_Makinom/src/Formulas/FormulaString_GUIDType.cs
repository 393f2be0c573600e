/*
 * Returns a freshly generated GUID string on every call, so two evaluations of the same formula
 * never share a value.
 */
using UnityEngine;
using System;

namespace Makinom.Formulas
{
	[EditorSettingInfo("GUID", "Creates a new, unique GUID.", "", listName="Value/GUID")]
	public class FormulaString_GUIDType : FormulaString_BaseType 
	{
		public override string GetValue(FormulaCall call)
		{
			return Guid.NewGuid().ToString();
		}
		
		public override string ToString ()
		{
			return "GUID";
		}
	}
}
