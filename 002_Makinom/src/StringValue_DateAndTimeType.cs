using System;

namespace Makinom
{
	/// <summary>
	/// Date and time as a formatted string.
	/// </summary>
	[EditorSettingInfo ("Date And Time", "The current real date and time in a formatted string.", listName = "Value/Date and Time")]
	public class StringValue_DateAndTimeType : StringValue_BaseType
	{
		/// <summary>
		/// The offset time in seconds.
		/// </summary>
		[EditorHelp ("Time Offset (s)", "The offset time in seconds that will be added to the current time.")]
		[EditorInfo (noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0f;
		
		/// <summary>
		/// The format.
		/// </summary>
		[EditorHelp ("Format", "The format used to store the date+time.")]
		[EditorInfo (expandWidth = true)]
		public string format = "yyyy-MM-dd HH:mm:ss";
		
		/// <summary>
		/// The UTC is used if true. Other local time.
		/// </summary>
		[EditorHelp ("Is UTC", "The date and time are in UTC format.\n" +
					 "If disabled, the local date and time is used.")]
		public bool isUTC = false;
		
		
		/// <summary>
		/// Gets the current date and time.
		/// </summary>
		/// <returns>The current date and time.</returns>
		public override string GetValue (DataCall call)
		{
			if (isUTC)
			{
				DateTime time = DateTime.UtcNow;
				time = time.AddSeconds(offset);
				return time.ToString(format);
			}
			else
			{
				DateTime time = DateTime.Now;
				time = time.AddSeconds(offset);
				return time.ToString(format);
			}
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
