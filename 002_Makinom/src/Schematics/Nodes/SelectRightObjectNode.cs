/*
 * Moves the interaction system's selection to the object that GetRightSelectable finds to the
 * right of a current object, as seen from a user object and limited by a range. The schematic then
 * always continues with the next node.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo("Game Object/Selected Object")]
  [EditorHelp("Select Right Object", "Selects the next selectable game object to the right of another game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
  public class SelectRightObjectNode : BaseSchematicNode
  {
    [EditorInfo(titleLabel = "User Object", label = "The object that will be used for the right check.")]
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorInfo(separator = true, titleLabel = "Current Object", label = "The currently used object - objects left of it will be used.")]
    public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
    [EditorInfo(separator = true, titleLabel = "Selection Range")]
    public SchematicRange range = new SchematicRange();

    public override void SetData(DataObject data)
    {
      base.SetData(data);

      // The serialized keys "userObject" and "currentObject" map to usedObject and usedObject2.
      if (data.Contains<DataObject>("userObject"))
      {
        this.usedObject.SetData(data.GetFile("userObject"));
      }
      if (data.Contains<DataObject>("currentObject"))
      {
        this.usedObject2.SetData(data.GetFile("currentObject"));
      }
    }

    public override void Execute(Schematic schematic)
    {
      // All three inputs are evaluated on every execution, and whatever GetRightSelectable returns
      // replaces the current selection.
      Maki.Game.Interactions.Selected = Maki.Game.Interactions.GetRightSelectable(this.usedObject.GetObject(schematic), this.usedObject2.GetObject(schematic), this.range.GetRange(schematic));
      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      return "" + this.usedObject.ToString() + ": " + this.usedObject2.ToString();
    }

    public override Color EditorColor
    {
      get
      {
        return Maki.EditorSettings.gameObjectNodeColor;
      }
    }
  }
}
