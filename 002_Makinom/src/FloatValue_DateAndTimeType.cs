using System;

namespace Makinom
{
	/// <summary>
	/// Date and time in seconds.
	/// </summary>
	[EditorSettingInfo ("Date And Time", "The current real date and time in seconds (since 1-1-1970).", listName = "Time/Date and Time")]
	public class FloatValue_DateAndTimeType : FloatValue_BaseType
	{
		/// <summary>
		/// The offset time in seconds.
		/// </summary>
		[EditorHelp ("Time Offset (s)", "The offset time in seconds that will be added to the current time.")]
		[EditorInfo (noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0f;
		
		/// <summary>
		/// The UTC is used if true. Other local time.
		/// </summary>
		[EditorHelp ("Is UTC", "The date and time are in UTC format.\n" +
					 "If disabled, the local date and time is used.")]
		public bool isUTC = false;
		
		
		/// <summary>
		/// Gets the current date and time.
		/// </summary>
		/// <param name="call">Internal data.</param>
		/// <returns>The current date and time.</returns>
		public override float GetValue (DataCall call)
		{
			return (float) ((isUTC ? DateTime.UtcNow : DateTime.Now) - new DateTime(1970, 1, 1, 0, 0, 0, 
						   (isUTC ? DateTimeKind.Utc : DateTimeKind.Local))).TotalSeconds+offset;
		}
		
		
		/// <summary>
		/// Gets a summary.
		/// </summary>
		/// <returns>Summary.</returns>
		public override string ToString ()
		{
			return (isUTC ? "UTC Date/Time + " : "Local Date/Time + ")+offset;
		}
	}
}
