using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Makinom;

namespace Makinom.Schematics.Nodes {

  /// <summary>
  /// Change a date/time value (string) using a float value to change a defined part of the time (e.g. seconds, minutes or hours).
  /// E.g. add 5 hours to a date/time value.
  /// </summary>
  [NodeInfo("Value/Date and Time")]
  [EditorHelp("Change Date and Time", "Changes a date/time value (string) using a float value to change a defined part of the time (e.g. seconds, minutes or hours).\nE.g. add 5 hours to a date/time value.")]
  public class ChangeDateAndTimeNode : BaseSchematicNode {

    /// <summary>
    /// Settings for the variable.
    /// </summary>
    [EditorInfo(titleLabel="Variable Settings")]
    public SchematicVariableSet variable = new SchematicVariableSet();
    /// <summary>
    /// Format of the date+time.
    /// </summary>
    [EditorHelp("Format", "The format used to store the date+time.")]
    [EditorInfo(separator=true,expandWidth=true)]
    public string format = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Operator used to change current time.
    /// </summary>
    [EditorHelp("Operator", "Defines how the date+time will be changed:\n- Add: Adds the change value to the current value.\n- Sub: Subtracts the change value from the current value.\n- Set: Sets the current variable value to the change value.")]
    public DateTimeOperator timeOperator = DateTimeOperator.Add;
    /// <summary>
    /// Value that will be used.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Value", "The value that will be used.")]
    public SchematicString value = new SchematicString();
    /// <summary>
    /// Format of the date+time value.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorHelp("Value Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string valueFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Value that will be used to change time.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Change Value", "The value used to change the date+time value.")]
    public SchematicFloat changeValue = new SchematicFloat();
    /// <summary>
    /// Type of time part to change.
    /// </summary>
    [EditorHelp("Time Part", "Select the part of the time that will be added, e.g. seconds, minutes or hours.")]
    public DateTimePartType partType = DateTimePartType.Second;

    /// <summary>
    /// Method used when node is to be executed in schematic.
    /// </summary>
    /// <param name="schematic">Schematic executing the node.</param>
    public override void Execute(Schematic schematic) {
      try {
        DateTime currentTime;

        string temp = value.GetValue(schematic);
        if(!DateTime.TryParseExact(temp, valueFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out currentTime)) {
          currentTime = DateTime.Parse(temp);
        }

        currentTime = ValueHelper.ChangeDateTime(currentTime, changeValue.GetValue(schematic), timeOperator, partType);
        string realValue = currentTime.ToString(format);

        // Get data from the variable
        string key = variable.key.GetValue(schematic);
        // Get handlers
        List<VariableHandler> handlers = variable.GetHandlers(schematic);
        for(int i = 0; i < handlers.Count; i++) {
          variable.ChangeString(schematic, handlers[i], key, realValue, StringOperator.Set, "");
        }
        // Add list of handlers back to pool
        Maki.Pooling.VariableHandlerLists.Add(handlers);
      } // try
      catch(Exception) {
        Debug.LogWarning("Error while trying to parse a date/time value.");
      } // catch      
      // Continue schematic
      schematic.NodeFinished(next);
    } // Execute

    /// <summary>
    /// Get a string with details about the node.
    /// </summary>
    public override string GetNodeDetails() {
      return variable+": "+value+" "+timeOperator+" "+changeValue+" ("+partType+")";
    } // GetNodeDetails

    /// <summary>
    /// Get the default node color.
    /// </summary>
    public override Color EditorColor {
      get { return Maki.EditorSettings.valueNodeColor; }
    } // EditorColor
  } // ChangeDateAndTimeNode
} // Makinom
