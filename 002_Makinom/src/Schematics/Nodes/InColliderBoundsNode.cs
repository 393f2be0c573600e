/*
 * Tests whether a position lies inside a collider's world-space axis-aligned bounds and continues
 * on the Success or Failed output. Check takes the first collider in the single scope. It then
 * tests either a Vector3 value or the positions of the selected check objects, where Needed
 * decides whether one hit or every object is required. A missing or disabled collider counts as a
 * failed check.
 */
using System;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo(new string[]
  {
    "Game Object/Collider",
    "Check/Game Object"
  })]
  [EditorHelp("In Collider Bounds", "Checks if a collider's bounds contain a game object's position or a Vector3 value.\nIf the position/value is within a collider's bounds, 'Success' will be executed, otherwise 'Failed'.", "")]
  public class InColliderBoundsNode : BaseSchematicCheckNode
  {
    [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.", "")]
    [EditorInfo(titleLabel = "Collider Object")]
    public bool is2D = false;
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Scope", "Select the scope of the collider that will be used:\n- In Object: A collider attached to the game object.\n- In Children: A collider attached to the game object or any child object.\n- In Parent: A collider attached to the game object or any parent object.\n- From Root: A collider attached to the game object's root or any child object (from the root).", "")]
    public ComponentScopeSingle scope = ComponentScopeSingle.InObject;
    [EditorHelp("Use Object", "Use the position of a game object.\nIf disabled, a Vector3 value will be used.", "")]
    [EditorInfo(separator = true, titleLabel = "Check Settings")]
    public bool useObject = false;
    [EditorHelp("Needed", "Either all or only one of the game objects must be within the collider's bounds.", "")]
    [EditorLayout("useObject", true)]
    public Needed needed = Needed.Single;
    public SchematicObjectSelection checkObject = new SchematicObjectSelection();
    [EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
    public SchematicVector3 value = new SchematicVector3();

    public override void SetData(DataObject data)
    {
      base.SetData(data);

      if (data.Contains<DataObject>("colliderObject"))
      {
        this.usedObject.SetData(data.GetFile("colliderObject"));
      }
    }

    public override void Execute(Schematic schematic)
    {
      // Execute only routes the result: true goes to next, false to nextFail.
      if (Check(schematic))
      {
        schematic.NodeFinished(this.next);
      }
      else
      {
        schematic.NodeFinished(this.nextFail);
      }
    }

    // With check objects, Single returns true at the first object inside the bounds and All
    // returns false at the first object outside; null entries are ignored in both modes.
    private bool Check(Schematic schematic)
    {
      if (this.is2D)
      {
        Collider2D col = this.usedObject.GetFirstComponent<Collider2D>(schematic, this.scope);

        if (col != null && col.enabled)
        {
          if (this.useObject)
          {
            var list = this.checkObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
              if (list[i] != null)
              {
                if (col.bounds.Contains(list[i].transform.position))
                {
                  if (Needed.Single == this.needed)
                  {
                    // The object list is returned to the pool on every exit after GetObjects, so
                    // it must not be touched after being added.
                    Maki.Pooling.GameObjectLists.Add(list);
                    return true;
                  }
                }
                else if (this.needed == Needed.All)
                {
                  Maki.Pooling.GameObjectLists.Add(list);
                  return false;
                }
              }
            }
            Maki.Pooling.GameObjectLists.Add(list);
            // All only gets here if no non-null object lay outside, so an empty list or one
            // holding only nulls passes; Single gets here only when no object was inside and falls
            // through to false.
            if (this.needed == Needed.All)
            {
              return true;
            }
          }
          else
          {
            return col.bounds.Contains(this.value.GetValue(schematic));
          }
        }
      }
      else
      {
        // Same steps with a 3D collider; e.g. with bounds from (0, 0, 0) to (2, 2, 2) and Needed
        // All, objects at (1, 1, 1) and (3, 1, 1) return false at the second object.
        Collider col = this.usedObject.GetFirstComponent<Collider>(schematic, this.scope);

        if (col != null && col.enabled)
        {
          if (this.useObject)
          {
            var list = this.checkObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
              if (list[i] != null)
              {
                if (col.bounds.Contains(list[i].transform.position))
                {
                  if (Needed.Single == this.needed)
                  {
                    Maki.Pooling.GameObjectLists.Add(list);
                    return true;
                  }
                }
                else if (this.needed == Needed.All)
                {
                  Maki.Pooling.GameObjectLists.Add(list);
                  return false;
                }
              }
            }
            Maki.Pooling.GameObjectLists.Add(list);
            if (this.needed == Needed.All)
            {
              return true;
            }
          }
          else
          {
            return col.bounds.Contains(this.value.GetValue(schematic));
          }
        }
      }
      // Reached for a missing or disabled collider, and for Single when no object was inside.
      return false;
    }

    public override string GetNodeDetails()
    {
      return this.usedObject.ToString() + (this.is2D ? " (2D): " : ": ") + (this.useObject ? this.checkObject.ToString() : this.value.ToString());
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
