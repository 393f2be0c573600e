using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Makinom;

namespace Makinom.Schematics.Nodes {

  /// <summary>
  /// Stores a date/time value (string) as a float variable.
  /// Either store the whole value in seconds or only parts of it (e.g. seconds, hours or years).
  /// </summary>
  [NodeInfo("Value/Date and Time")]
  [EditorHelp("Date and Time to Float", "Stores a date/time value (string) as a float variable.\nEither store the whole value in seconds or only parts of it (e.g. seconds, hours or years).")]
  public class DateAndTimeToFloatNode : BaseSchematicNode {

    /// <summary>
    /// Settings for the variable.
    /// </summary>
    [EditorInfo(titleLabel="Variable Settings")]
    public SchematicVariableSet variable = new SchematicVariableSet();
    /// <summary>
    /// Operator used for the variable.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
    public FloatOperator floatOperator = FloatOperator.Set;
    /// <summary>
    /// Store whole value or just parts of it?
    /// </summary>
    [EditorHelp("Store Whole Value", "Stores the whole date/time value in seconds (since 1-1-1970).\nIf disabled, only stores a defined part of the date/time value.")]
    public bool storeWholeValue = true;
    /// <summary>
    /// Format is the date time value UTC?
    /// </summary>
    [EditorLayout("storeWholeValue", true)]
    [EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.")]
    public bool isUTC = false;
    /// <summary>
    /// Type of time part to store.
    /// </summary>
    [EditorLayout(elseCheckGroup=true, endCheckGroup=true)]
    [EditorHelp("Time Part", "Select the part of the time that will be stored, e.g. seconds, minutes or hours.")]
    public DateTimePartType partType = DateTimePartType.Second;
    /// <summary>
    /// Date and time value.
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

        float realValue = 0f;
        if(storeWholeValue) {
          realValue = (float)((isUTC ? DateTime.SpecifyKind(currentTime, DateTimeKind.Utc) : DateTime.SpecifyKind(currentTime, DateTimeKind.Local).ToUniversalTime())-new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
        else {
          realValue = ValueHelper.GetDateTimePart(currentTime, partType);
        }

        // Get data from the variable
        string key = variable.key.GetValue(schematic);
        // Get handlers
        List<VariableHandler> handlers = variable.GetHandlers(schematic);
        for(int i = 0; i < handlers.Count; i++) {
          variable.ChangeFloat(schematic, handlers[i], key, realValue, floatOperator);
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
      return variable.ToString()+" "+floatOperator.ToString()+" "+value.ToString()+(storeWholeValue ? " (All)" : " ("+partType+")");
    } // GetNodeDetails

    /// <summary>
    /// Get the default node color.
    /// </summary>
    public override Color EditorColor {
      get { return Maki.EditorSettings.valueNodeColor; }
    } // EditorColor
  } // DateAndTimeToFloatNode
} // Makinom
