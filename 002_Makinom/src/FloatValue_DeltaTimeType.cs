namespace Makinom
{
	/// <summary>
	/// Delta time.
	/// </summary>
	[EditorSettingInfo ("Delta Time", "The time in seconds since the last frame.", listName = "Time/Delta Time")]
	public class FloatValue_DeltaTimeType : FloatValue_BaseType
	{
		/// <summary>
		/// The offset time in seconds.
		/// </summary>
		[EditorHelp ("Time Offset (s)", "The offset time in seconds that will be added to the current time.")]
		[EditorInfo (noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0f;
		
		/// <summary>
		/// Select use of Unity or Makinom time.
		/// </summary>
		[EditorHelp ("Time Origin", "Select where the time value originates:\n" +
					 "- Unity: The overall Unity time.\n" +
					 "- Makinom: The Makinom time.")]
		public TimeOriginType timeOrigin = TimeOriginType.Makinom;
		
		
		/// <summary>
		/// Gets the current delta time.
		/// </summary>
		/// <param name="call">Internal data.</param>
		/// <returns>The current time.</returns>
		public override float GetValue (DataCall call)
		{
			if (timeOrigin == TimeOriginType.Unity)
			{
				return UnityEngine.Time.deltaTime + offset;
			}
			else if (TimeOriginType.Makinom == timeOrigin)
			{
				return Maki.Game.DeltaTime + offset;
			}
			else
			{
				return 0;
			}
		}
		
		
		/// <summary>
		/// Gets a summary.
		/// </summary>
		/// <returns>Summary.</returns>
		public override string ToString ()
		{
			return "Delta time + "+offset;
		}
	}
}
