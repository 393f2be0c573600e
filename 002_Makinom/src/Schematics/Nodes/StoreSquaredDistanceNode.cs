/*
 * Computes the squared distance from a position to the nearest point of a collider's world-space
 * bounds and writes it into a float variable with the chosen operator. The position and variable
 * key are evaluated once. When the variable target is the collider source, each enabled collider
 * in scope updates the variable component on itself or its children. Otherwise, the first
 * collider's distance is applied to every variable handler.
 */
using System;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo("Game Object/Collider")]
  [EditorHelp("Store Squared Distance", "Stores the smallest squared distance between a collider's bounds and a position (Vector3) into a float variable.", "")]
  public class StoreSquaredDistanceNode : BaseSchematicNode
  {
    [EditorInfo(titleLabel = "Variable Settings")]
    public SchematicVariableSet variable = new SchematicVariableSet();
    [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
    [EditorInfo(separator = true)]
    public FloatOperator floatOperator = FloatOperator.Set;
    [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be used.", "")]
    [EditorInfo(separator = true, titleLabel = "Collider Object")]
    public bool is2D = false;
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Scope", "Select the scope of the collider that will be used:\n- In Object: A collider attached to the game object.\n- In Children: A collider attached to the game object or any child object.\n- In Parent: A collider attached to the game object or any parent object.\n- From Root: A collider attached to the game object's root or any child object (from the root).", "")]
    public ComponentScopeSingle scope = ComponentScopeSingle.InObject;
    [EditorInfo(separator = true, titleLabel = "Position")]
    public SchematicVector3 position = new SchematicVector3();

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
      var key = this.variable.key.GetValue(schematic);
      // SqrDistance gives 0 for a position inside the bounds. For bounds centered at (0, 0, 0)
      // with extents (1, 1, 1) and position (3, 0, 4), the nearest point is (1, 0, 1), giving 2² +
      // 0² + 3² = 13; thresholds must be squared too, so a range of 5 compares against 25.
      var value = this.position.GetValue(schematic);
      if (this.is2D)
      {
        // Each collider writes its own distance into its own variable component; colliders with no
        // ObjectVariablesComponent on themselves or their children are skipped.
        if (this.variable.IsSameObject(this.usedObject))
        {
          var list = this.usedObject.GetAllComponents<Collider2D>(schematic, this.scope);
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] != null && list[i].enabled)
            {
              var handler = list[i].GetComponentInChildren<ObjectVariablesComponent>();

              if (handler != null)
              {
                // With Add and repeated executions, the distances accumulate in the variable
                // instead of replacing it; Set overwrites.
                this.variable.ChangeFloat(schematic, handler.Handler, key, list[i].bounds.SqrDistance(value), this.floatOperator);
              }
            }
          }
        }
        else
        {
          var col = this.usedObject.GetFirstComponent<Collider2D>(schematic, this.scope);
          if (col != null && col.enabled)
          {
            // Every handler gets the same distance from the first enabled collider, and the
            // handler list goes back to the pool afterwards.
            var handlers = this.variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
              this.variable.ChangeFloat(schematic, handlers[i], key, col.bounds.SqrDistance(value), this.floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);
          }
        }
      }
      else
      {
        // The 3D branch repeats the 2D steps for Collider components.
        if (this.variable.IsSameObject(this.usedObject))
        {
          var list = this.usedObject.GetAllComponents<Collider>(schematic, this.scope);
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] != null && list[i].enabled)
            {
              var handler = list[i].GetComponentInChildren<ObjectVariablesComponent>();

              if (handler != null)
              {
                this.variable.ChangeFloat(schematic, handler.Handler, key, list[i].bounds.SqrDistance(value), this.floatOperator);
              }
            }
          }
        }
        else
        {
          var col = this.usedObject.GetFirstComponent<Collider>(schematic, this.scope);
          if (col != null && col.enabled)
          {
            var handlers = this.variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
              this.variable.ChangeFloat(schematic, handlers[i], key, col.bounds.SqrDistance(value), this.floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);
          }
        }
      }
      // The schematic continues even if no collider or handler was found.
      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      // Builds the editor summary from the variable, operator, collider selection, 2D flag and
      // position.
      return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.usedObject.ToString() + (this.is2D ? "(2D) - " : " - ") + this.position.ToString();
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
