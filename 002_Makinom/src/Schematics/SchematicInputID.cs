using UnityEngine;
using Makinom;

namespace Makinom.Schematics {
  /// <summary>
  /// Input ID data.
  /// </summary>
  public class SchematicInputID : BaseData {

    /// <summary>
    /// Input ID.
    /// </summary>
    [EditorHelp("Input ID", "Define the input ID that will be used.\nThe minimum input ID is 0, the value will be used as an integer (i.e. only whole numbers).")]
    [EditorLayout("overrideID", true, endCheckGroup=true, autoInit=true)]
    public SchematicFloat inputID;
    /// <summary>
    /// Value determines if the runtime input ID should be overridden.
    /// </summary>
    [EditorHelp("Override Input ID", "Override the input ID of the schematic.\nIf disabled, the schematic's input ID will be used.")]
    public bool overrideID = false;

    public int GetInputID(Schematic schematic) {
      if(overrideID) {
        int newInt = (int)inputID.GetValue(schematic);
        return newInt < 0 ? 0 : newInt;
      }
      else {
        return schematic.InputID;
      }
    } // GetInputID

    /// <summary>
    /// ID as readable string.
    /// </summary>
    public override string ToString() {
      // Check if value was overridden
      return (overrideID ? ""+inputID : "Schematic");
    } // ToString
  } // SchematicInputID
} // Makinom
