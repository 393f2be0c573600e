using System;
using System.Globalization;
using UnityEngine;

namespace Makinom.Schematics.Nodes {

  /// <summary>
  /// A date/time string will be checked with a defined date/time string.
  /// If the check is valid, 'Success' will be executed next, otherwise 'Failed'.
  /// </summary>
  [NodeInfo("Value/Date and Time", "Check/Value")]
  [EditorHelp("Check Date and Time", "A date/time string will be checked with a defined date/time string.\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.")]
  public class CheckDateAndTimeNode : BaseSchematicCheckNode {

    /// <summary>
    /// Type of check to do with values.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.")]
    public DateTimeCheck check = DateTimeCheck.IsEqual;
    /// <summary>
    /// First value.
    /// </summary>
    [EditorHelp("Value", "The value that will be checked.")]
    public SchematicString value = new SchematicString();
    /// <summary>
    /// Format of the first date+time.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorHelp("Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string format = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Second value.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorLayout(new string[]{"check", "check"}, new object[]{DateTimeCheck.RangeInclusive, DateTimeCheck.RangeExclusive}, needed=Needed.Any, autoInit=true)]
    [EditorHelp("Check Value 2", "The value that will be used for the check (upper limit).")]
    public SchematicString checkValue2;
    /// <summary>
    /// Value that will be used for the check.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Check Value", "The value that will be used for the check.")]
    public SchematicString checkValue = new SchematicString();
    /// <summary>
    /// Format of the first check date+time.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorHelp("Check Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string checkFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Format of the second check date+time.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorLayout(endCheckGroup=true)]
    [EditorHelp("Check Format 2", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string checkFormat2 = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Method used when node is to be executed in schematic.
    /// </summary>
    /// <param name="schematic">Schematic executing the node.</param>
    public override void Execute(Schematic schematic) {
      try {
        DateTime currentTime;

        string temp = value.GetValue(schematic);
        if(!DateTime.TryParseExact(temp, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out currentTime)) {
          currentTime = DateTime.Parse(temp);
        }

        temp = checkValue.GetValue(schematic);
        DateTime checkTime;
        if(!DateTime.TryParseExact(temp, checkFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out checkTime)) {
          checkTime = DateTime.Parse(temp);
        }
        DateTime checkTime2 = checkTime;
        // Check if second check value was defined
        if(checkValue2 != null) {
          temp = checkValue2.GetValue(schematic);
          if(!DateTime.TryParseExact(temp, checkFormat2, CultureInfo.InvariantCulture, DateTimeStyles.None, out checkTime2)) {
            checkTime2 = DateTime.Parse(temp);
          }
        }

        if(ValueHelper.CheckDateTime(currentTime, checkTime, checkTime2, check)) {
          schematic.NodeFinished(next);
        }
        else {
          schematic.NodeFinished(nextFail);
        }
      } // try
      catch(Exception) {
        Debug.LogWarning("Error while trying to parse a date/time value.");
        schematic.NodeFinished(nextFail);
      } // catch      
    } // Execute

    /// <summary>
    /// Get a string with details about the node.
    /// </summary>
    public override string GetNodeDetails() {
      return value+" "+check+" "+checkValue+(checkValue2 != null ? " - "+checkValue2 : "");
    } // GetNodeDetails

    /// <summary>
    /// Get the default node color.
    /// </summary>
    public override Color EditorColor {
      get { return Maki.EditorSettings.valueNodeColor; }
    } // EditorColor
  } // CheckDateAndTimeNode
} // Makinom
