using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Epsilon constant defined by Unity: The smallest value a float can have different from 0.
	/// </summary>
	[EditorSettingInfo ("Epsilon", "The smallest value a float can have different from 0.", listName = "Math/Epsilon")]
	public class FloatValue_EpsilonType : FloatValue_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			return Mathf.Epsilon;
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return "Epsilon";
		}
	}
}
