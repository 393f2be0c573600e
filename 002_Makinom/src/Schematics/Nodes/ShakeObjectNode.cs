/*
 * Starts a timed shake on each selected object, one at a time. Execute collects the objects into
 * list and reads the time, speed, time between and per-axis intensities into cached fields once,
 * then calls Continue. Continue starts a ShakeMoverComponent shake on the object at index, moves
 * index on, and either calls itself directly or schedules itself with StartContinue after the time
 * between. Execute and these later calls share that state. The list goes back to the pool after
 * the last object. With waitBetween the node then finishes, or waits tmpTime seconds first when
 * wait is on; without waitBetween, Execute finishes it right after the first Continue call.
 */
using UnityEngine;
using System.Collections.Generic;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Shakes a game object.
	/// </summary>
	[EditorHelp("Shake Object", "Shakes a game object.", "")]
	[NodeInfo("Movement/Movement")]
	public class ShakeObjectNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between shaking two objects.\nOnly used if greater than 0 and more than one object will be shook.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp ("Wait Between", "Wait for all objects to start shaking before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo(separator = true)]
		[EditorLimit(0, false)]
		[EditorHelp("Time (s)", "The time in seconds the game object will shake.", "")]
		public SchematicFloat timeValue = new SchematicFloat(0.5f);
		[EditorHelp("Wait", "Wait until the shaking is done before the next node is executed.", "")]
		public bool wait = false;

		[EditorInfo(separator = true)]
		[EditorHelp("Speed", "The speed at which the game object will shake.", "")]
		public SchematicFloat speedValue = new SchematicFloat(75);

		[EditorInfo(separator = true)]
		[EditorHelp("Shake X-Axis", "Shake the game object along the X-axis.", "")]
		public bool xShake = true;
		[EditorLayout("xShake", true, endCheckGroup = true)]
		[EditorHelp("Intensity X", "How hard the game object will shake on the X-axis.\nUse a value between 0 and 1.", "")]
		public SchematicFloat xIntensityValue = new SchematicFloat(0.2f);

		[EditorInfo(separator = true)]
		[EditorHelp("Shake Y-Axis", "Shake the game object along the Y-axis.", "")]
		public bool yShake = false;
		[EditorLayout("yShake", true, endCheckGroup = true)]
		[EditorHelp("Intensity Y", "How hard the game object will shake on the Y-axis.\nUse a value between 0 and 1.", "")]
		public SchematicFloat yIntensityValue = new SchematicFloat(0.2f);

		[EditorInfo(separator = true)]
		[EditorHelp("Shake Z-Axis", "Shake the game object along the Z-axis.", "")]
		public bool zShake = false;
		[EditorLayout("zShake", true, endCheckGroup = true)]
		[EditorHelp("Intensity Z", "How hard the game object will shake on the Z-axis.\nUse a value between 0 and 1.", "")]
		public SchematicFloat zIntensityValue = new SchematicFloat(0.2f);

		/// <summary>
		/// Per-run state read in Execute and used by every Continue call, including calls scheduled
		/// later, so all objects in one run shake with the same values.
		/// </summary>
		List<GameObject> list;
		int index = 0;
		float tmpTime = 0;
		float tmpSpeed = 0;
		float tmpTimeBetween = 0;

		float tmpXShake = 0;
		float tmpYShake = 0;
		float tmpZShake = 0;

		public override void Execute(Schematic schematic)
		{
			// A list still held from an earlier run is returned to the pool before a new one is
			// taken.
			if (list != null)
				Makinom.Maki.Pooling.GameObjectLists.Add(list);
			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0)
			{
				// Time and speed are never negative, e.g. a speed of -10 becomes 0.
				tmpTime = Mathf.Max(0, timeValue.GetValue(schematic));
				tmpSpeed = Mathf.Max(0, speedValue.GetValue(schematic));
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);

				// Each intensity is limited to 0..1 (1.5 becomes 1, -0.3 becomes 0), and a
				// disabled axis always uses 0.
				tmpXShake = Mathf.Clamp01(xShake ? xIntensityValue.GetValue(schematic) : 0);
				tmpYShake = Mathf.Clamp01(yShake ? yIntensityValue.GetValue(schematic) : 0);
				tmpZShake = Mathf.Clamp01(zShake ? zIntensityValue.GetValue(schematic) : 0);

				Continue(schematic);
				// With a time between of 0 or less, every object is already shaking before this
				// call; otherwise the rest start on schedule while the next node runs.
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
				// The shake runs in the object's ShakeMoverComponent on its transform, using the
				// cached values and the schematic's delta time.
				var component = ComponentHelper.Get<ShakeMoverComponent>(list[index]);
				component.StartShake(list[index].transform, tmpTime, tmpXShake, tmpYShake, tmpZShake, tmpSpeed, schematic.GetDeltaTime);
			}

			// Null entries are skipped but still advance index, so the sequence always ends at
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
					// The wait uses the clamped shake time, so the next node runs when the last
					// started shake is due to end.
					if (wait)
						schematic.StartTime(tmpTime, next);
					else
						schematic.NodeFinished(next);
				}
			}
		}

		public override string GetNodeDetails()
		{
			// Shows the object selection, the shake time with a "(wait)" mark, and the speed.
			return usedObject + ": " + timeValue + (wait ? "s (wait), speed " : "s, speed ") + speedValue;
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
