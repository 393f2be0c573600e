/*
 * Produces the current real date and time as a formatted string. GetValue picks UTC or local time
 * by isUTC, shifts it by offset seconds, and formats it with the format field through
 * DateTime.ToString. Equals compares all three settings.
 */
using System;

namespace Makinom.Schematics {
    // String variable get schematic type.
	[EditorSettingInfo("Date And Time", "The current real date and time in a formatted string.", "", listName = "Value/Date and Time")]
    public class SchematicString_DateAndTimeType: SchematicString_BaseType {
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
		public float offset = 0f;

		/// <summary>
		/// Passed to DateTime.ToString, so it follows .NET custom date format strings. The default
		/// gives year-month-day, then 24-hour time with seconds.
		/// </summary>
		[EditorHelp("Format", "The format used to store the date+time.", "")]
		[EditorInfo(expandWidth = true)]
        public string format = "yyyy-MM-dd HH:mm:ss";

        [EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.", "")]
        public bool isUTC = false;

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_DateAndTimeType) {
                SchematicString_DateAndTimeType typedCheck = (SchematicString_DateAndTimeType)check;
				return offset == typedCheck.offset && format == typedCheck.format && isUTC == typedCheck.isUTC;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            if(isUTC) {
				DateTime value = DateTime.UtcNow;
				// A negative offset moves backwards. For example, -3600 gives the time one hour
				// earlier.
				value = value.AddSeconds(offset);
				return value.ToString(format);
            }
			DateTime localValue = DateTime.Now;
			localValue = localValue.AddSeconds(offset);
            return localValue.ToString(format);
        }

        // Get a string value that defines the type.
        public override string ToString() {
            // Shows only the time source and offset, not the format.
            return (isUTC ? "UTC Date/Time + " : "Local Date/Time + ") + offset;
        }
    }
}
