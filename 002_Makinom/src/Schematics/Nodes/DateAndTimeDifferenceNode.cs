using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Makinom;

namespace Makinom.Schematics.Nodes {

  /// <summary>
  /// Stores the difference between 2 date/time values (string) in seconds as a float variable.
  /// </summary>
  [NodeInfo("Value/Date and Time")]
  [EditorHelp("Date and Time Difference", "Stores the difference between 2 date/time values (string) in seconds as a float variable.")]
  public class DateAndTimeDifferenceNode : BaseSchematicNode {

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
    /// Type of time part to store.
    /// </summary>
    [EditorHelp("Time Part", "Select the part of the time that will be stored, e.g. seconds, minutes or hours.")]
    public TimeSpanPartType partType = TimeSpanPartType.Second;
    /// <summary>
    /// Value determines if the absolute difference time should be used.
    /// </summary>
    [EditorHelp("Use Absolute Value", "Use the absolute value of the difference, i.e. -2.5 will become 2.5.")]
    public bool useAbsoluteValue = true;
    /// <summary>
    /// First date+time value.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Value", "The value that will be used.")]
    public SchematicString value = new SchematicString();
    /// <summary>
    /// Format of the first date+time value.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorHelp("Value Format", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string valueFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Second date+time value.
    /// </summary>
    [EditorInfo(separator=true)]
    [EditorHelp("Value 2", "The value that will be subtracted from 'Value'.")]
    public SchematicString value2 = new SchematicString();
    /// <summary>
    /// Format of the second date+time value.
    /// </summary>
    [EditorInfo(expandWidth=true)]
    [EditorHelp("Value Format 2", "The used date+time format, must match the provided value.\nLeave empty to let the system interpret the provided data.")]
    public string valueFormat2 = "yyyy-MM-dd HH:mm:ss";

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

        temp = value2.GetValue(schematic);
        DateTime checkTime;
        if(!DateTime.TryParseExact(temp, valueFormat2, CultureInfo.InvariantCulture, DateTimeStyles.None, out checkTime)) {
          checkTime = DateTime.Parse(temp);
        }

        float realValue = useAbsoluteValue ? Mathf.Abs(ValueHelper.GetTimeSpanPart(currentTime-checkTime, partType)) : ValueHelper.GetTimeSpanPart(currentTime-checkTime, partType);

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
      return variable.ToString()+" "+floatOperator.ToString()+" "+value.ToString()+" - "+value2.ToString();
    } // GetNodeDetails

    /// <summary>
    /// Get the default node color.
    /// </summary>
    public override Color EditorColor {
      get { return Maki.EditorSettings.valueNodeColor; }
    } // EditorColor
  } // DateAndTimeDifferenceNode
} // Makinom
