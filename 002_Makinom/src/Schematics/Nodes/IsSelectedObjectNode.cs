/*
 * Tests whether the interaction system's current selection exists, or whether it is one of the
 * selectable object components found on a chosen game object. The result routes to Success or
 * Failed. When nothing is selected, the component lookup is skipped and both modes fail.
 */
using System;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo(new string[]
  {
    "Game Object/Selected Object",
    "Check/Game Object"
  })]
  [EditorHelp("Is Selected Object", "Checks if a game object is the currently selected object or if any game object is currently selected.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'", "")]
  public class IsSelectedObjectNode : BaseSchematicCheckNode
  {
    [EditorHelp("Any Object", "Checks if any object is currently selected.\nIf disabled, a specific object will be checked.", "")]
    public bool any = false;
    [EditorInfo(titleLabel = "Check Object", separator = true, label = "The object that will be checked.")]
    [EditorLayout("any", false, endCheckGroup = true)]
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Scope", "Select the scope of selectable object components that will be used:\n- Single: A single selectable object component attached to the game object.\n- In Children: A single selectable object component attached to the game object or any child object.\n- In Parent: A single selectable object component attached to the game object or any parent object.\n- From Root: A single selectable object component attached to the game object's root or any child object (from the root).\n- All: All selectable object components attached to the game object.\n- All In Children: All selectable object components attached to the game object and child objects.\n- All In Parent: All selectable object components attached to the game object and parent objects.\n- All From Root: All selectable object components attached to the game object's root and child objects (from the root).", "")]
    public ComponentScope scope = ComponentScope.Single;

    public override void SetData(DataObject data)
    {
      base.SetData(data);

      // The serialized key "checkObject" is read into usedObject.
      if (data.Contains<DataObject>("checkObject"))
      {
        this.usedObject.SetData(data.GetFile("checkObject"));
      }
    }

    public override void Execute(Schematic schematic)
    {
      bool check = false;

      // Any Object ignores the selection target and scope and only checks that something is
      // selected.
      if (this.any)
      {
        check = (Maki.Game.Interactions.Selected != null);
      }
      else if (Maki.Game.Interactions.Selected != null)
      {
        // The scope decides which components are gathered. The check passes when the current
        // selection is one of them; e.g. with All In Children, a selected child object counts.
        var list = this.usedObject.GetAllComponents<SelectableObject>(schematic, this.scope);
        check = list.Contains(Maki.Game.Interactions.Selected);
      }
      if (check)
      {
        schematic.NodeFinished(this.next);
      }
      else
      {
        schematic.NodeFinished(this.nextFail);
      }
    }

    public override string GetNodeDetails()
    {
      // The editor summary shows "Any Object" or the chosen selection.
      return this.any ? "Any Object" : this.usedObject.ToString();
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
