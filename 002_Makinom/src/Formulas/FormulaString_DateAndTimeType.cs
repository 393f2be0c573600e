/*
 * Produces the current date and time as formatted text, in UTC or local time, shifted by a number
 * of seconds. Equals matches only when offset, format and the UTC flag are all the same.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Date And Time", "The current real date and time in a formatted string.", "", listName="Value/Date and Time")]
	public class FormulaString_DateAndTimeType : FormulaString_BaseType 
	{
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		public float offset = 0f;
		
		[EditorInfo(expandWidth = true)]
		[EditorHelp("Format", "The format used to store the date+time.", "")]
		public string format = "yyyy-MM-dd HH:mm:ss";
		
		[EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.", "")]
		public bool isUTC = false;

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_DateAndTimeType)
            {
                FormulaString_DateAndTimeType obj = (FormulaString_DateAndTimeType)check;
                return (offset == obj.offset && format == obj.format && isUTC == obj.isUTC);
            }
            return false;
        }

		public override string GetValue(FormulaCall call)
		{
			// Both branches add the offset and format the same way; only the clock source differs.
			// For example, an offset of 3600 gives the time one hour ahead, and a negative offset
			// moves it back.
			if (isUTC)
			{
				System.DateTime d = System.DateTime.UtcNow;
				d = d.AddSeconds(offset);
				return d.ToString(format);
			}
			else
			{
				System.DateTime d = System.DateTime.Now;
				d = d.AddSeconds(offset);
				return d.ToString(format);
			}
		}
		
		public override string ToString ()
		{
			// Label for display only; the format string is not shown.
			return (isUTC)?"UTC Date/Time + "+offset:"Local Date/Time + "+offset;
		}
	}
}
