/*
 * Reads one value from a collider's world-space bounds, such as its center, size or a random
 * point, and writes it into a Vector3 variable with the chosen operator and optional
 * normalization. When the variable target is the same object as the collider source, each enabled
 * collider in scope writes its own value to the variable component on or below it. Otherwise, one
 * value from the first collider is applied to every variable handler. GetValue maps the chosen
 * bounds value type to a vector.
 */
using System;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo("Game Object/Collider")]
  [EditorHelp("Store Collider Bounds", "Stores a value of the collider's bounds into a Vector3 variable.", "")]
  public class StoreColliderBoundsNode : BaseSchematicNode
  {
    [EditorInfo(titleLabel = "Variable Settings")]
    public SchematicVariableSet variable = new SchematicVariableSet();
    [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
    [EditorInfo(separator = true)]
    public Vector3Operator vector3Operator = Vector3Operator.Set;
    [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
    public bool vector3Normalize = false;
    [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be used.", "")]
    [EditorInfo(separator = true, titleLabel = "Collider Object")]
    public bool is2D = false;
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Scope", "Select the scope of the collider that will be used:\n- In Object: A collider attached to the game object.\n- In Children: A collider attached to the game object or any child object.\n- In Parent: A collider attached to the game object or any parent object.\n- From Root: A collider attached to the game object's root or any child object (from the root).", "")]
    public ComponentScopeSingle scope = ComponentScopeSingle.InObject;
    [EditorHelp("Bounds Value", "Select the value of the collider's bounds that will be stored.\n'Random Position' uses a random position within the bounds.", "")]
    [EditorInfo(separator = true)]
    public BoundsValueType type = BoundsValueType.Center;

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
      // The key is evaluated once and reused for every collider or handler changed below.
      var key = this.variable.key.GetValue(schematic);

      if (this.is2D)
      {
        // Here each collider gets its own value, so with Random Position every collider stores a
        // different random point.
        if (this.variable.IsSameObject(this.usedObject))
        {
          var list = this.usedObject.GetAllComponents<Collider2D>(schematic, this.scope);
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] != null && list[i].enabled)
            {
              // GetComponentInChildren looks at the collider's own game object before its
              // children; colliders with no variable component in that hierarchy are skipped.
              var handler = list[i].GetComponentInChildren<ObjectVariablesComponent>();

              if (handler != null)
              {
                this.variable.ChangeVector3(schematic, handler.Handler, key, GetValue(list[i].bounds), this.vector3Operator, this.vector3Normalize);
              }
            }
          }
        }
        else
        {
          var col = this.usedObject.GetFirstComponent<Collider2D>(schematic, this.scope);
          if (col != null && col.enabled)
          {
            // The value is computed once, so with Random Position every handler receives the same
            // point.
            var value = GetValue(col.bounds);
            var handlers = this.variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
              this.variable.ChangeVector3(schematic, handlers[i], key, value, this.vector3Operator, this.vector3Normalize);
            }
            // The handler list is returned to the pool after use; it is only requested when a
            // usable collider was found.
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
                this.variable.ChangeVector3(schematic, handler.Handler, key, GetValue(list[i].bounds), this.vector3Operator, this.vector3Normalize);
              }
            }
          }
        }
        else
        {
          var col = this.usedObject.GetFirstComponent<Collider>(schematic, this.scope);
          if (col != null && col.enabled)
          {
            var value = GetValue(col.bounds);
            var handlers = this.variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
              this.variable.ChangeVector3(schematic, handlers[i], key, value, this.vector3Operator, this.vector3Normalize);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);
          }
        }
      }
      // The schematic continues even when no collider or handler was found and nothing changed.
      schematic.NodeFinished(this.next);
    }

    /// <summary>
    /// Example for bounds with center (0, 1, 0) and size (2, 2, 2): Extents gives (1, 1, 1), Min
    /// gives (-1, 0, -1) and Max gives (1, 2, 1).
    /// </summary>
    private Vector3 GetValue(Bounds bounds)
    {
      if (this.type == BoundsValueType.Center)
      {
        return bounds.center;
      }
      else if (BoundsValueType.Extents == this.type)
      {
        return bounds.extents;
      }
      else if (BoundsValueType.Min == this.type)
      {
        return bounds.min;
      }
      else if (BoundsValueType.Max == this.type)
      {
        return bounds.max;
      }
      else if (BoundsValueType.Size == this.type)
      {
        return bounds.size;
      }
      else if (BoundsValueType.RandomPosition == this.type)
      {
        // Each axis is drawn separately between that axis's min and max, e.g. x between -1 and 1
        // for the example bounds above.
        return new Vector3(
          UnityWrapper.Range(bounds.min.x, bounds.max.x),
          UnityWrapper.Range(bounds.min.y, bounds.max.y),
          UnityWrapper.Range(bounds.min.z, bounds.max.z));
      }

      // Any type not handled above yields the zero vector.
      return Vector3.zero;
    }

    public override string GetNodeDetails()
    {
      // Builds the editor summary from the variable, operator, collider selection, 2D flag and
      // bounds value type.
      return this.variable.ToString() + " " + this.vector3Operator.ToString() + " " + this.usedObject.ToString() + (this.is2D ? "(2D) " : " ") + this.type.ToString();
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
