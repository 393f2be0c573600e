/*
 * Drives a Mecanim Animator on each selected object in turn: it sets parameters, optionally plays
 * or cross-fades a state, and tracks the longest animation duration so the schematic can wait for
 * it. Execute takes a pooled object list, resets the per-run state, and resolves the fade and
 * normalized time once. Continue then handles one object per call. It either recurses immediately
 * or reschedules itself through schematic.StartContinue when a time between objects is set. The
 * shared fields list, index and tmpDuration carry state across those calls. The final call stores
 * the duration, returns the list to the pool and decides when the next node runs.
 */
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Play Mecanim Animation", "Changes parameters of a mecanim animator on a game object.", ""), NodeInfo("Animation + Audio/Mecanim")]
	public class PlayMecanimAnimationNode : BaseSchematicNode {
		/// <summary>
		/// Objects being animated in the current run. It is null when no run is in progress and is
		/// kept between delayed Continue calls.
		/// </summary>
		private List<GameObject> list;
		
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Time Between (s)", "The time in seconds between animating two objects.\nOnly used if greater than 0 and more than one object will be animated.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		
		[EditorHelp("Wait Between", "Wait for all objects to start animating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		[EditorHelp("Wait", "Wait until the animation has finished before the next node is executed.", ""), EditorLayout("waitBetween", true, endCheckGroup=true, setDefault=true, defaultValue=false)]
		public bool wait = false;
		
		[EditorHelp("Normalized Time (0-1)", "Define for which amount of the animation's play time to wait.\nThe value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\nE.g. 0.5 will wait for half of the animation's duration.", ""), 
			EditorLayout("wait", true, endCheckGroup=true), EditorLimit(0, 1)]
		public float waitNormalizedTime = 1.0f;
		
		[EditorHelp("Duration Type", "Select how the animation's duration will be determind:\n- Fixed: By a defined duration time.\n- Animation Clip: By a defined animation clip's name. This will search for the clip in the animator's controller and use the clip's length (if found).", ""), 
			EditorInfo(separator=true, label="Mecanim doesn't report any animation durations.\nMake sure to define a duration or the name of the animation clip for this animation to be able to use 'Wait' options when using it.")]
		public MecanimDurationType durationType = MecanimDurationType.Fixed;
		
		[EditorHelp("Duration (s)", "The duration of the state's animation clip.", ""), 
			EditorInfo(indent=true), EditorLimit(0, false), EditorLayout("durationType", MecanimDurationType.Fixed, endCheckGroup=true)]
		public SchematicFloat duration = new SchematicFloat();
		
		[EditorHelp("Use State Name", "Use the defined 'State Name' as animation clip name.\nIf disabled, you can define the name of the animation clip that will be used.", ""), 
			EditorInfo(indent=true), EditorLayout("durationType", MecanimDurationType.AnimationClip)]
		public bool durationUseState = true;
		
		[EditorHelp("Animation Clip Name", "Set the name of the animation clip that will be searched for.", ""), EditorInfo(expandWidth=true, indent=true), 
			EditorLayout("durationUseState", false, endCheckGroup=true, endGroups=2)]
		public SchematicString durationClipName = new SchematicString();
		
		[EditorHelp("Play Mode", "Select the play mode that will be used:\n- None: No play mode, you can use parameters to start or stop animations.\n- Play: Use Animator.Play function to play the animation directly.\n- Cross Fade: Uses Animator.CrossFade to fade from the current animation to a a defined animation.", ""), 
			EditorInfo(separator=true, titleLabel="Animation Settings")]
		public MecanimPlayMode playMode = MecanimPlayMode.None;
		
		[EditorHelp("State Name", "The name of the animation state (without layer name).", ""), 
			EditorLayout("playMode", MecanimPlayMode.None, elseCheckGroup=true), EditorInfo(expandWidth=true)]
		public string name = "";
		
		[EditorHelp("Layer Index", "The index of the AnimatorController layer the animation state is on.", "")]
		public int layer = 0;
		
		[EditorHelp("Transition Duration (s)", "The time in seconds used to transition from the current state to the next state.", ""), 
			EditorLayout("playMode", MecanimPlayMode.CrossFade, endCheckGroup=true)]
		public SchematicFloat transitionDurationValue = new SchematicFloat(0.1f);
		
		[EditorHelp("Set Normalized Time", "Set the normalized time of the animation state when playing it.", ""), 
			EditorInfo(separator=true)]
		public bool setNormalizedTime = false;
		
		[EditorHelp("Normalized Time", "The normalized time the animation state will be set to when playing (0-1).\nE.g. 1 will be the end of the animation, 0.5 in the middle of the animation.", ""), 
			EditorLayout("setNormalizedTime", true, endCheckGroup=true, endGroups=2)]
		public SchematicFloat normalizedTimeValue = new SchematicFloat();
		
		[EditorInfo(separator=true)]
		public StoreAnimationDuration storeDuration = new StoreAnimationDuration();
		
		[EditorArray(false, "Add Parameter", "Adds a parameter that will be set.", "", "Remove", "Removes this parameter.", "", foldout=true, foldoutText=new string[]{ "Set Parameter", "The parameter will be set to the defined value.", ""})]
		public SchematicMecanimParameter[] parameter = new SchematicMecanimParameter[0];
		
		/// <summary>
		/// Position of the next object that Continue will handle.
		/// </summary>
		private int index = 0;
		private float tmpFade = 0;
		private float tmpTime = 0;
		private float tmpTimeBetween = 0;
		/// <summary>
		/// Longest clip duration seen so far, reduced by each delay between objects, so it holds
		/// the time still left after the last object starts.
		/// </summary>
		private float tmpDuration = 0;

		public PlayMecanimAnimationNode() {
		}

		/// <summary>
		/// Older data stored the transition duration, normalized time and time between as plain
		/// floats. They are wrapped into SchematicFloat values, and the selection under "animate"
		/// is loaded into usedObject.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<float>("transitionDuration")) {
				float value = 0;
				data.Get<float>("transitionDuration", ref value);
				transitionDurationValue = new SchematicFloat(value);
				data.Get<float>("normalizedTime", ref value);
				normalizedTimeValue = new SchematicFloat(value);
				data.Get<float>("timeBetween", ref value);
				timeBetweenValue = new SchematicFloat(value);
			}
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			// A list left over from an unfinished earlier run is returned to the pool before it is
			// replaced.
			if (list != null) {
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);
			index = 0;
			tmpDuration = 0;
			if (list.Count > 0) {
				if (MecanimPlayMode.CrossFade == playMode) {
					// Negative fade times are raised to 0, e.g. -0.2 becomes 0. The normalized
					// time below is clamped to 0..1, so 1.3 becomes 1. Both are evaluated once and
					// shared by all objects.
					tmpFade = Mathf.Max(0, transitionDurationValue.GetValue(schematic));
				}
				if (MecanimPlayMode.None != playMode && setNormalizedTime) {
					tmpTime = Mathf.Clamp01(normalizedTimeValue.GetValue(schematic));
				}
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				// Without waitBetween, the next node starts right after the first object is
				// handled, while the remaining objects continue on the delay. With no delay set,
				// all objects were already handled synchronously by this point.
				if (!waitBetween) {
					schematic.NodeFinished(next);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				schematic.NodeFinished(next);
			}
		}
		
		public override void Continue(Schematic schematic) {
			// Unlike the other Mecanim nodes, this one also searches the object's children for the
			// Animator.
			if (list[index] != null) {
				Animator anim = ComponentHelper.GetInChildren<Animator>(list[index]);
				if (anim != null) {
					float tmp = 0;
					if (durationType == MecanimDurationType.Fixed) {
						tmp = duration.GetValue(schematic);
					} else if (MecanimDurationType.AnimationClip == durationType) {
						tmp = AnimationHelper.GetClipLength(anim, durationUseState ? name : durationClipName.GetValue(schematic));
					}
					// Keeps the largest duration across all objects.
					if (tmpDuration < tmp) {
						tmpDuration = tmp;
					}
					// Parameters are set before the state is played or cross-faded.
					for (int i = 0; i < parameter.Length; i++) {
						parameter[i].Set(anim, schematic);
					}
					if (MecanimPlayMode.Play == playMode) {
						if (setNormalizedTime) {
							anim.Play(name, layer, tmpTime);
						} else {
							anim.Play(name, layer);
						}
					} else if (MecanimPlayMode.CrossFade == playMode) {
						if (setNormalizedTime) {
							anim.CrossFade(name, tmpFade, layer, tmpTime);
						} else {
							anim.CrossFade(name, tmpFade, layer);
						}
					}
				}
			}
			index++;
			// Worked example: three objects with 2 s clips and 0.5 s between them. After the
			// first, tmpDuration is 2, then 1.5. The second raises it back to 2, then it drops to
			// 1.5. The third sets it to 2, so 2 s is stored and waited, scaled by
			// waitNormalizedTime.
			if (index < list.Count) {
				if (tmpTimeBetween > 0) {
					tmpDuration -= tmpTimeBetween;
					schematic.StartContinue(tmpTimeBetween, this);
				} else {
					Continue(schematic);
				}
			} else {
				// The stored duration is the time remaining after the last object starts, not the
				// total run time.
				storeDuration.Store(schematic, tmpDuration);
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				// When waitBetween is off, the node already finished in Execute, so nothing more
				// is started here. With wait on and a positive duration, e.g. 2 s with a
				// normalized time of 0.5, the next node starts after 1 s.
				if (waitBetween) {
					if (wait && tmpDuration > 0) {
						schematic.StartTime(tmpDuration * waitNormalizedTime, next);
					} else {
						schematic.NodeFinished(next);
					}
				}
			}
		}
		
		public override string GetNodeDetails() {
			// With no play mode, the summary lists the parameters; otherwise it shows the mode and
			// the state name.
			if (playMode == MecanimPlayMode.None) {
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < parameter.Length; i++) {
					if (i > 0) {
						builder.Append(", ");
					}
					builder.Append(parameter[i]);
				}
				if (wait) {
					builder.Append(" (wait)");
				}
				return builder.ToString();
			} else {
				return playMode + " " + name + (wait ? " (wait)" : "");
			}
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
