/*
 * Holds the default cancel button, created with the text "Cancel".
 */
using UnityEngine;

namespace Makinom
{
	public class DefaultButtonSettings : BaseData
	{
		[EditorInfo("Cancel Button", "The default cancel button.", "", endFoldout = true)]
		public ContentButton cancelButton = new ContentButton("Cancel");
	}
}
