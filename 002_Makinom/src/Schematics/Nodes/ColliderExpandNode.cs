/*
 * Changes the size or radius of the colliders on a selected game object, either in one immediate
 * step or by driving a BoundsMoverComponent that keeps expanding over time. Execute evaluates the
 * vector, time and delay values once and collects the colliders. It then hands control to
 * Continue, which handles one collider per call using the shared index. Continue either calls
 * itself or asks the schematic to come back after the delay. After the last collider, the list and
 * index are cleared, and the next node is started either from Execute (Wait Between off) or from
 * Continue.
 */
using System;
using System.Collections.Generic;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
  [NodeInfo("Game Object/Collider")]
  [EditorHelp("Collider Expand", "Expands a collider's bounds by increasing it's size.\nChanges bounds.size and doesn't use the bounds.Expand function.", "")]
  public class ColliderExpandNode : BaseSchematicNode
  {
    [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be used.", "")]
    [EditorInfo(titleLabel = "Collider Object")]
    public bool is2D = false;
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
    public ComponentScope scope = ComponentScope.Single;
    [EditorHelp("Expansion Type", "Select how the collider will be expanded:\n- Once: The expansion happens only once.\n- Time: The expansion will run for a defined amount of time.\n- Start: Start expanding (no time limit, i.e. expands until stopped).\n- Stop: Stop expanding.", "")]
    [EditorInfo(separator = true, titleLabel = "Expansion")]
    public BoundsExpansionType type = BoundsExpansionType.Once;
    [EditorInfo(separator = true, label = "Box Collider: Changes size (X = X, Y = Y, Z = Z).\nSphere Collider: Changes radius (X = radius, Y/Z not used).\nCapsule Collider: Changes radius, height (X = radius, Y = height, Z not used).\nBox Collider 2D: Changes size (X = X, Y = Y, Z not used).\nCircle Collider 2D: Changes radius (X = radius, Y/Z not used).")]
    [EditorLayout("type", BoundsExpansionType.Stop, elseCheckGroup = true)]
    public SchematicVector3 vector3Value = new SchematicVector3();
    [EditorHelp("Use Delta Time", "Use delta time when expanding the collider's bounds.\nI.e. the value will be multiplied with the delta time.", "")]
    [EditorLayout(endCheckGroup = true)]
    public bool useDeltaTime = true;
    [EditorHelp("Time (s)", "The time in seconds used to expand the collider's bounds.", "")]
    [EditorInfo(separator = true)]
    [EditorLayout("type", BoundsExpansionType.Time)]
    public SchematicFloat timeValue = new SchematicFloat(1.0f);
    [EditorHelp("Time Between (s)", "The time in seconds between expanding two colliders.\nOnly used if greater than 0 and more than one collider will be expanded.", "")]
    public SchematicFloat timeBetweenValue = new SchematicFloat();
    [EditorHelp("Wait Between", "Wait for all colliders to start expanding before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
    public bool waitBetween = true;
    [EditorHelp("Wait", "Wait until the expansion has finished before the next node is executed.", "")]
    [EditorLayout("waitBetween", true, endCheckGroup = true, endGroups = 2)]
    public bool wait = false;
    /// <summary>
    /// Per-run state shared by Execute and Continue; it only holds meaningful values while the
    /// colliders of one run are being stepped through.
    /// </summary>
    private Vector3 tmpVector3 = Vector3.zero;
    private int index = 0;
    private float tmpTime = 0.0f;
    private float tmpTimeBetween = 0.0f;
    private List<Collider> list;
    private List<Collider2D> list2D;

    public override void SetData(DataObject data)
    {
      base.SetData(data);

      if (data.Contains<float>("time"))
      {
        float value = 0.0f;
        // The stored time is only applied for the Time expansion type; other types keep their
        // current timeValue.
        if (BoundsExpansionType.Time == this.type)
        {
          data.Get<float>("time", ref value);
          this.timeValue = new SchematicFloat(value);
        }
        // Reset so the timeBetween read starts from 0 rather than from the time value read above.
        value = 0.0f;
        data.Get<float>("timeBetween", ref value);
        this.timeBetweenValue = new SchematicFloat(value);
      }

      if (data.Contains<DataObject>("colliderObject"))
      {
        this.usedObject.SetData(data.GetFile("colliderObject"));
      }
    }

    public override void Execute(Schematic schematic)
    {
      this.tmpVector3 = this.vector3Value.GetValue(schematic);
      // Negative times are clamped to 0; tmpTimeBetween is not clamped but is only used when
      // greater than 0.
      this.tmpTime = Mathf.Max(0.0f, this.timeValue.GetValue(schematic));
      this.tmpTimeBetween = this.timeBetweenValue.GetValue(schematic);

      // Only the list matching is2D is filled, and Continue reads the same flag to pick its list,
      // so both must agree for the whole run.
      if (this.is2D)
      {
        this.list2D = this.usedObject.GetAllComponents<Collider2D>(schematic, this.scope);
      }
      else
      {
        this.list = this.usedObject.GetAllComponents<Collider>(schematic, this.scope);
      }
      Continue(schematic);
      // With Wait Between off, the schematic moves on once the first collider has been handled,
      // while delayed Continue calls may still process the rest; Continue then never finishes the
      // node itself.
      if (!this.waitBetween)
      {
        schematic.NodeFinished(this.next);
      }
    }

    public override void Continue(Schematic schematic)
    {
      if (this.is2D)
      {
        // A collider is skipped but still counted when the entry is null or disabled; an empty
        // list goes straight to the finishing branch.
        if (this.index < this.list2D.Count && this.list2D[this.index] != null && this.list2D[this.index].enabled)
        {
          if (this.type == BoundsExpansionType.Once)
          {
            // Once applies the vector a single time; with Use Delta Time it is scaled by the
            // current delta, e.g. (2, 0, 0) at a delta of 0.02 becomes (0.04, 0, 0).
            ColliderHelper.Expand(this.list2D[this.index], this.useDeltaTime ? this.tmpVector3 * schematic.GetDeltaTime() : this.tmpVector3);
          }
          else
          {
            // Time, Start and Stop work through the mover component on the collider's game object;
            // if none is returned, that collider is left unchanged.
            BoundsMoverComponent component = ComponentHelper.Get<BoundsMoverComponent>(this.list2D[this.index].gameObject);
            if (component != null)
            {
              if (BoundsExpansionType.Stop == this.type)
              {
                component.StopExpansion();
              }
              else
              {
                // The delta time getter is passed as a delegate, not a value, so the mover can
                // read a current delta each time it uses it.
                component.Setup2D(this.list2D[this.index], this.tmpVector3, schematic.GetDeltaTime);
                // -1 is passed for Start as the unlimited duration; Time passes the clamped
                // tmpTime.
                component.StartExpansion(BoundsExpansionType.Start == this.type ? -1.0f : this.tmpTime, this.useDeltaTime);
              }
            }
          }
        }
      }
      else
      {
        if (this.index < this.list.Count && this.list[this.index] != null && this.list[this.index].enabled)
        {
          if (this.type == BoundsExpansionType.Once)
          {
            ColliderHelper.Expand(this.list[this.index], this.useDeltaTime ? this.tmpVector3 * schematic.GetDeltaTime() : this.tmpVector3);
          }
          else
          {
            BoundsMoverComponent component = ComponentHelper.Get<BoundsMoverComponent>(this.list[this.index].gameObject);
            if (component != null)
            {
              if (BoundsExpansionType.Stop == this.type)
              {
                component.StopExpansion();
              }
              else
              {
                component.Setup(this.list[this.index], this.tmpVector3, schematic.GetDeltaTime);
                component.StartExpansion(BoundsExpansionType.Start == this.type ? -1.0f : this.tmpTime, this.useDeltaTime);
              }
            }
          }
        }
      }
      // Advanced after every collider, including skipped ones, so each call moves exactly one step
      // through the list.
      this.index++;
      if ((this.is2D && this.index < this.list2D.Count) || (!this.is2D && this.index < this.list.Count))
      {
        // With a delay, e.g. three colliders and 0.5 s between, the first is handled at once, the
        // second 0.5 s later and the third 1 s later; with no delay the whole list is handled in
        // this call by recursion, one call per collider.
        if (this.tmpTimeBetween > 0.0f)
        {
          schematic.StartContinue(this.tmpTimeBetween, this);
        }
        else
        {
          Continue(schematic);
        }
      }
      else
      {
        if (this.waitBetween)
        {
          // Wait only takes effect for the Time type: the next node then starts tmpTime seconds
          // after the last collider was handled.
          if (this.wait && BoundsExpansionType.Time == this.type)
          {
            schematic.StartTime(this.tmpTime, this.next);
          }
          else
          {
            schematic.NodeFinished(this.next);
          }
        }
        // Cleared so the next Execute refills the list and starts again at the first collider.
        this.list = null;
        this.list2D = null;
        this.index = 0;
      }
    }

    public override string GetNodeDetails()
    {
      return this.usedObject.ToString() + (this.is2D ? " (2D): " : ": ") + this.type + " " + this.vector3Value.ToString() + (this.useDeltaTime ? "(delta)" : "");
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
