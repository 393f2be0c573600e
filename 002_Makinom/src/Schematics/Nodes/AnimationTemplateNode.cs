/*
 * Plays or stops one animation template on every object of a selection, one object at a time.
 * Execute fetches a pooled list of objects and starts Continue. Continue handles the object at
 * index, advances, and then either calls itself right away or schedules itself through
 * schematic.StartContinue when a time between is set. When the list runs out, it goes back to the
 * pool, the longest played animation length is stored, and the node finishes now or after a timer.
 * With waitBetween off, Execute finishes the node after the first object, and the remaining
 * objects are handled through the scheduled Continue calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Animation template node
	[EditorHelp ("Animation Template", "Plays or stops an animation template on a game object.")]
	[NodeInfo ("Animation + Audio")]
	public class AnimationTemplateNode : BaseSchematicNode
	{
		// List of game objects to animate
		List<GameObject> list;

		// Game object(s) to animate
		[EditorInfo (titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

		// Time between in seconds before animating another object
		[EditorHelp ("Time Between (s)", "The time in seconds between animating two objects.\nOnly used if greater than 0 and more than one object will be animated.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat ();

		// Wait for all objects to start animating before executing the next node
		[EditorHelp ("Wait Between", "Wait for all objects to start animating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;

		// The ID of the animation template
		[EditorHelp ("Animation Template", "Select the animation template that will be played.")]
		[EditorInfo (DataType.Template, separator = true, titleLabel = "Animation")]
		public int tempalteID = 0;

		// Play or stop the template
		[EditorHelp ("Play/Stop", "If enabled, the animation will be played.\nIf disabled, the animation will be stopped.")]
		public bool play = true;

		// Wait for animation to finish before going to the next node
		[EditorHelp ("Wait", "Wait until the animation has finished before the next node is executed.")]
		[EditorLayout (new string[] { "waitBetween", "play" }, new object[] { true, true }, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool wait = false;

		// Amount of animation time to wait for
		[EditorHelp ("Normalized Time (0-1)", "Define for which amount of the animation's play time to wait.\nThe value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\n" +
		"E.g. 0.5 will wait for half of the animation's duration.")]
		[EditorLayout ("wait", true, endCheckGroup = true)]
		[EditorLimit (0, 1)]
		public float waitNormalizedTime = 1;

		// Store the duration of the animation
		[EditorInfo (separator = true)]
		[EditorLayout ("play", true, endCheckGroup = true)]
		public StoreAnimationDuration storeDuration = new StoreAnimationDuration ();

		// Private variables
		int index = 0;
		/// <summary>
		/// Longest animation length seen in this run; reset in Execute, raised in Continue, and
		/// used for the stored duration and the wait timer.
		/// </summary>
		float tmpTime = 0;
		/// <summary>
		/// Delay between objects, read once per run in Execute so every gap uses the same value.
		/// </summary>
		float tmpTimeBetween = 0;

		// Set data
		public override void SetData (DataObject data)
		{
			// Call base function
			base.SetData (data);
			
			// Get node-specific values
			if (data.Contains<float> ("timeBetween")) {
				// A plain float under "timeBetween" is wrapped in a SchematicFloat holding that
				// fixed value.
				float value = 0;
				data.Get<float> ("timeBetween", ref value);
				timeBetweenValue = new SchematicFloat (value);
			}
			if (data.Contains<DataObject> ("animate")) {
				usedObject.SetData (data.GetFile ("animate"));
			}
		}

		// On execute
		public override void Execute (Schematic schematic)
		{
			// Reset the animation time
			tmpTime = 0;

			// Check last list
			if (list != null) {
				// A list left from an earlier run that has not reached its end is returned to the
				// pool before being replaced.
				Maki.Pooling.GameObjectLists.Add (list);
			}

			// Get objects
			list = usedObject.GetObjects (schematic);

			// Reset
			index = 0;

			// Check list length
			if (list.Count > 0) {
				// Get time between
				tmpTimeBetween = timeBetweenValue.GetValue (schematic);

				// Continue
				Continue (schematic);

				// Check wait
				if (!waitBetween) {
					// Finish the execution of the current node
					schematic.NodeFinished (next);
				}
			} else {
				// Add list to the pool
				Maki.Pooling.GameObjectLists.Add (list);
				// Cleared after pooling so the next Execute does not return the same list to the
				// pool a second time.
				list = null;

				// Finish the execution of the current node
				schematic.NodeFinished (next);
			}
		}

		// Continue with execution
		public override void Continue (Schematic schematic)
		{
			// Check current object
			if (list [index] != null) {
				// Switch play/stop and play or stop the animation template
				if (play) {
					// Continue relies on index being inside the list: Execute only calls it for a
					// non-empty list, and later calls only happen while index is below list.Count.
					// Null entries are skipped but still advance index, so a time between is still
					// waited after them.
					AnimInfo animInfo = Maki.AnimationTemplates.Get (tempalteID).Play (new DataCall (list [index], schematic.InputID));

					// Check if animation info time is larger than the current time
					if (animInfo.length > tmpTime) {
						// Keeps the maximum: lengths 1.2, 2.0 and 0.5 leave tmpTime at 2.0.
						tmpTime = animInfo.length;
					}
				} else {
					Maki.AnimationTemplates.Get (tempalteID).Stop (new DataCall (list [index], schematic.InputID));
				}
			}

			// Go to the next one
			index++;

			// Check if all objects were animated
			if (index < list.Count) {
				// Need to wait?
				if (tmpTimeBetween > 0) {
					// Start a continue timer
					schematic.StartContinue (tmpTimeBetween, this);
				} else {
					// Continue
					Continue (schematic);
				}
			} else {
				// Add list to the pool
				Maki.Pooling.GameObjectLists.Add (list);
				// The list is pooled and cleared before the duration is stored and the node
				// finishes. With tmpTime 2.0 and waitNormalizedTime 0.5, the timer below runs for
				// 1.0 s. A tmpTime of 0, as when stopping, finishes at once.
				list = null;

				// Reset
				index = 0;

				// Store the duration of an animation
				if (play) {
					// Store the duration of the animation template
					storeDuration.Store (schematic, tmpTime);
				}

				// Wait for all objects to start animating or wait until the animation has finished?
				if (waitBetween) {
					// Check wait and animation time
					if (wait && tmpTime > 0) {
						// Start a time timer
						schematic.StartTime (tmpTime * waitNormalizedTime, next);
					} else {
						// Finish the execution of the current node
						schematic.NodeFinished (next);
					}
				}
			}
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// The "(wait)" marker appears only when play, waitBetween and wait are all set,
			// matching the only case in which Continue can start the wait timer.
			return usedObject.ToString () + ": " + (play ? "Play " : "Stop ") + Maki.AnimationTemplates.GetName (tempalteID) + (play && waitBetween && wait ? " (wait)" : "");
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
