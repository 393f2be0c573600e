/*
 * Rotates every selected object, one at a time, either at once or faded over time. Execute
 * collects the objects into list, reads the time values once into tmpTime and tmpTimeBetween, and
 * then calls Continue. Continue handles the object at index, moves index on, and then either calls
 * itself directly or schedules itself with StartContinue after tmpTimeBetween seconds. Execute and
 * these later calls share list, index and the cached times. The list goes back to the pool after
 * the last object. With waitBetween the node then finishes, after tmpTime seconds when fading with
 * wait. Without waitBetween, Execute finishes the node right after the first Continue call.
 */
using UnityEngine;
using System.Collections.Generic;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Rotates a game object.
	/// </summary>
	[EditorHelp("Change Rotation", "Sets or fades the rotation of a game object.", "")]
	[NodeInfo("Movement/Rotation")]
	public class ChangeRotationNode : BaseSchematicNode
	{

		[EditorInfo(titleLabel = "Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public RotationComponentSettings componentSettings = new RotationComponentSettings(RotationComponentType.Auto);

		[EditorHelp("Time (s)", "The time in seconds used to rotate.", "")]
		[EditorLayout("fade", true, autoInit = true)]
		public SchematicFloat timeValue;
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp ("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo(titleLabel = "Rotation", separator = true)]
		[EditorHelp("Set Rotation", "Set the rotation to the defined value.\nIf disabled, the rotation will be added to the current rotation of the game object.", "")]
		public bool setRotation = false;
		[EditorInfo(label="Axes set to 0 wont be changed when not using 'Set Rotation'.")]
		public SchematicVector3 rotation = new SchematicVector3(new Vector3(0, 90, 0));
		[EditorHelp("Fade Rotation", "The rotation is changed over time to the new rotation.\nIf disabled, the object's rotation is set to the new rotation immediately.", "")]
		[EditorInfo(separator = true, titleLabel = "Fade Settings")]
		public bool fade = false;
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.", "")]
		[EditorLayout("waitBetween", true, endCheckGroup = true)]
		public bool wait = false;
		[EditorHelp("Interpolate", "Use interpolation to rotate the game object.\nInterpolation enables you to set a fixed amount of degrees to rotate.\nIf disabled, the rotation is used as speed per second (e.g. rotating Y=90 for 2 seconds would rotate the object by 180 degrees).", "")]
		public bool interpolate = false;
		[EditorHelp("Interpolation", "The interpolation used for fading the rotation.", "")]
		[EditorLayout("interpolate", true, endCheckGroup = true, endGroups=2)]
		public EaseType interpolation = EaseType.Linear;

		/// <summary>
		/// Per-run state shared between Execute and the Continue calls it schedules; list is taken
		/// from the selection and handed back to the pool once every object has been handled.
		/// </summary>
		List<GameObject> list;
		int index = 0;
		float tmpTime = 0;
		float tmpTimeBetween = 0;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// When the stored data has no setRotation entry and fade is off after base.SetData,
			// setRotation is forced on, so such data sets the rotation instead of adding to it.
			if (!data.Contains<bool>("setRotation") && !fade)
				setRotation = true;
			// When a plain "time" float is stored, the fade time is rebuilt from it only when
			// fading, while the time between is read into a new SchematicFloat in either case.
			if (data.Contains<float>("time"))
			{
				float f = 0;
				if (fade)
				{
					data.Get<float>("time", ref f);
					timeValue = new SchematicFloat(f);
				}
				data.Get<float>("timeBetween", ref f);
				timeBetweenValue = new SchematicFloat(f);
			}
			if (data.Contains<DataObject>("rotateObject"))
				usedObject.SetData(data.GetFile("rotateObject"));
		}

		public override void Execute(Schematic schematic)
		{
			// A list still held from an earlier run is returned to the pool before being replaced,
			// so it is not lost when the node runs again.
			if (list != null)
				Makinom.Maki.Pooling.GameObjectLists.Add(list);
			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0)
			{
				// The fade time is never negative (e.g. -2 becomes 0) and is 0 when not fading,
				// which also makes a later StartTime wait 0 seconds.
				tmpTime = fade ? Mathf.Max(0, timeValue.GetValue(schematic)) : 0;
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				// With a time between of 0 or less, Continue has already handled every object
				// before this call; otherwise the remaining objects keep rotating on schedule
				// while the next node runs.
				if (waitBetween == false)
					schematic.NodeFinished(next);
			}
			else
			{
				Makinom.Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				schematic.NodeFinished(next);
			}
		}

		public override void Continue(Schematic schematic)
		{
			if (list[index] != null)
			{
				var rot = rotation.GetValue(schematic);
				if (fade)
				{
					if (setRotation)
					{
						// A faded Set Rotation becomes a delta from the current euler angles, e.g.
						// target Y 10 minus current Y 350 gives -340, which SecureVector then
						// bounds by -180, 180 and 360 before it is used as the fade amount.
						rot = rot - list[index].transform.eulerAngles;
						VectorHelper.SecureVector(ref rot, -180, 180, 360);
					}
					// The fade itself runs in a RotatorComponent on the object, driven by the
					// schematic's delta time; interpolate only chooses the overload that also
					// takes the ease type.
					var component = ComponentHelper.Get<RotatorComponent>(list[index]);
					if (interpolate)
						component.Rotation(componentSettings, tmpTime, rot, interpolation, schematic.GetDeltaTime);
					else
						component.Rotation(componentSettings, tmpTime, rot, schematic.GetDeltaTime);
				}
				else
				{
					// Without fading the change is applied at once through componentSettings,
					// either as an absolute rotation or added to the current one.
					if (setRotation)
						componentSettings.SetRotation(list[index], rot);
					else
						componentSettings.ChangeRotation(list[index], rot);
				}
			}

			// Null entries are skipped but still advance index, so the loop always ends at
			// list.Count.
			index++;
			if (index < list.Count)
			{
				if (tmpTimeBetween > 0)
					schematic.StartContinue(tmpTimeBetween, this);
				else
					Continue(schematic);
			}
			else
			{
				// The list is pooled and cleared before finishing, so a later Execute starts with
				// no stale list.
				Makinom.Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				if (waitBetween)
				{
					// The wait is only honoured together with fade; an immediate rotation finishes
					// the node at once.
					if (fade && wait)
						schematic.StartTime(tmpTime, next);
					else
						schematic.NodeFinished(next);
				}
			}
		}
		public override string GetNodeDetails()
		{
			// Builds the editor summary from the object selection, the mode, the fade time with a
			// "(wait)" mark, and the rotation value.
			return usedObject + ": " + (fade ? "Fade " + timeValue + (wait ? "s (wait) " : "s ") : "Set ") + rotation;
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
