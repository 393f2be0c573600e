using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Deg2Rad constant defined by Unity: Degrees-to-radians conversion constant.
	/// </summary>
	[EditorSettingInfo ("Deg 2 Rad", "Degrees-to-radians conversion constant.", listName = "Math/Deg 2 Rad")]
	public class FloatValue_Deg2RadType : FloatValue_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			return 0.0174532924f;
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return "Deg2Rad";
		}
	}
}
