/*
 * Adds an int portrait type index to a portrait, selected in the editor from the portrait types.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class PortraitWithType : Portrait{
		[EditorHelpAttribute("Portrait Type", "Select the portrait type of this portrait.\nThis portrait will be displayed when the selected portrait type is used in a dialogue.", "")]
		[EditorInfoAttribute (DataType.PortraitTypes)]
		public int typeID = 0;
		
		public PortraitWithType(){}
	}
}
