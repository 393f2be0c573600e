/*
 * An animation template: one animation defined for each animation system, so the same template
 * plays on objects animated by a legacy Animation, a mecanim Animator or custom code. Play plays
 * every enabled part the object (or its children) can play and returns the info of the longest;
 * Stop stops them. Mecanim has no stop of its own: its part stops by crossing to a stop state.
 */
using System;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Plays one animation through up to three independent parts and returns one AnimInfo for the
	/// whole group. Play tries the legacy part, then the mecanim part, then the custom part. Each
	/// part is tried only when it is enabled and its name or state is set. Each result is folded
	/// through Longer, so the caller gets the longest part played. Stop takes the same route but
	/// needs different inputs. For legacy it needs only a name, with no clip check. For mecanim it
	/// needs the stop state, not the play mode. Both Play and Stop search the call's user and its
	/// children for the components.
	/// </summary>
	public class AnimationTemplate : BaseIndexData
	{
		[EditorHelp("Name", "The name of this animation template.", "")]
		[EditorInfo("Base Settings", "Set the name of this animation template.", "", expandWidth = true, endFoldout = true)]
		public string name = "";


		// legacy
		[EditorHelp("Use Legacy Animation", "The template plays a legacy animation on objects with an 'Animation' component.", "")]
		[EditorInfo("Legacy Animation", "Define the legacy animation that will be played.", "")]
		public bool useLegacy = false;

		[EditorHelp("Animation Name", "The name of the legacy animation.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("useLegacy", true)]
		public string legacyName = "";

		[EditorHelp("Play Mode", "Select how the animation is played.", "")]
		public LegacyAnimationPlayMode legacyPlayMode = LegacyAnimationPlayMode.Play;

		[EditorHelp("Fade Length (s)", "The fade time in seconds (cross fade and blend modes).", "")]
		[EditorLimit(0.0f)]
		public float legacyFadeLength = 0.3f;

		[EditorHelp("Set Speed", "Set the animation's speed before playing it.", "")]
		public bool legacySetSpeed = false;

		[EditorHelp("Speed", "The speed of the animation (1 is normal speed).", "")]
		[EditorLayout("legacySetSpeed", true, endCheckGroup = true)]
		public float legacySpeed = 1;

		[EditorHelp("Set Layer", "Set the animation's layer before playing it.", "")]
		public bool legacySetLayer = false;

		[EditorHelp("Layer", "The layer of the animation.", "")]
		[EditorLayout("legacySetLayer", true, endCheckGroup = true, endGroups = 2)]
		[EditorInfo(endFoldout = true)]
		public int legacyLayer = 0;


		// mecanim
		[EditorHelp("Use Mecanim", "The template plays an animator state on objects with an 'Animator' component.", "")]
		[EditorInfo("Mecanim", "Define the animator state that will be played.", "")]
		public bool useMecanim = false;

		[EditorHelp("State Name", "The name of the animator state that will be played.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("useMecanim", true)]
		public string mecanimState = "";

		/// <summary>
		/// Passed unchanged as the layer argument to Animator.Play, Animator.CrossFade and the stop
		/// cross fade.
		/// </summary>
		[EditorHelp("Layer", "The animator layer of the state (-1 uses the first layer with the state).", "")]
		public int mecanimLayer = -1;

		[EditorHelp("Play Mode", "Select how the state is played:\n- None: The state isn't played.\n- Play: Uses Animator.Play.\n- Cross Fade: Uses Animator.CrossFade.", "")]
		public MecanimPlayMode mecanimPlayMode = MecanimPlayMode.Play;

		[EditorHelp("Transition Duration", "The normalized duration of the cross fade.", "")]
		[EditorLimit(0.0f)]
		[EditorLayout("mecanimPlayMode", MecanimPlayMode.CrossFade, endCheckGroup = true)]
		public float mecanimFadeLength = 0.25f;

		[EditorHelp("Duration Type", "Select how the animation's duration is found:\n- Fixed: A defined duration.\n- Animation Clip: The length of the animator controller's clip with the state's name.", "")]
		public MecanimDurationType mecanimDurationType = MecanimDurationType.AnimationClip;

		[EditorHelp("Duration (s)", "The duration of the state's animation.", "")]
		[EditorLimit(0.0f)]
		[EditorLayout("mecanimDurationType", MecanimDurationType.Fixed, endCheckGroup = true)]
		public float mecanimDuration = 0;

		/// <summary>
		/// When this is empty, Stop never touches the Animator, so the mecanim part keeps playing.
		/// </summary>
		[EditorHelp("Stop State", "The animator state that is crossed to when the template is stopped.\nLeave empty to not stop the mecanim part.", "")]
		[EditorInfo(expandWidth = true, endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public string mecanimStopState = "";


		// custom
		[EditorHelp("Use Custom", "The template calls custom functions to play and stop the animation.", "")]
		[EditorInfo("Custom Animation", "Define the functions that play and stop a custom animation.", "")]
		public bool useCustom = false;

		[EditorLayout("useCustom", true, endCheckGroup = true)]
		[EditorInfo(endFoldout = true)]
		public CustomAnimation custom = new CustomAnimation();

		public AnimationTemplate()
		{
		}

		public AnimationTemplate(string name)
		{
			// Name returns this field, so a template built here is listed under the given name.
			this.name = name;
		}

		public override string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Plays the template on the call's user and returns the info of the longest animation
		/// played (AnimInfo.None if nothing was played).
		/// </summary>
		public AnimInfo Play(DataCall call)
		{
			AnimInfo info = AnimInfo.None;
			GameObject gameObject = call != null ? call.user : null;
			if(gameObject != null)
			{
				// An empty legacy name skips the legacy part, so no component search happens.
				if(this.useLegacy && this.legacyName != "")
				{
					Animation animation = ComponentHelper.GetInChildren<Animation>(gameObject);
					// A null state means the component has no clip of that name; checking here
					// lets PlayLegacy use the state without testing it again.
					if(animation != null && animation[this.legacyName] != null)
					{
						info = Longer(info, this.PlayLegacy(animation));
					}
				}
				// Play mode None skips the whole mecanim part, so no duration from it competes in
				// Longer.
				if(this.useMecanim && this.mecanimState != "" && MecanimPlayMode.None != this.mecanimPlayMode)
				{
					Animator animator = ComponentHelper.GetInChildren<Animator>(gameObject);
					if(animator != null)
					{
						info = Longer(info, this.PlayMecanim(animator));
					}
				}
			}
			// The custom part sits outside the user check because it receives the call itself; it
			// runs even when the call or its user is null.
			if(this.useCustom)
			{
				info = Longer(info, this.custom.Play(call));
			}
			// The result is AnimInfo.None only when no part produced an info.
			return info;
		}

		/// <summary>
		/// Stops the template's animations on the call's user.
		/// </summary>
		public void Stop(DataCall call)
		{
			GameObject gameObject = call != null ? call.user : null;
			if(gameObject != null)
			{
				if(this.useLegacy && this.legacyName != "")
				{
					Animation animation = ComponentHelper.GetInChildren<Animation>(gameObject);
					if(animation != null)
					{
						// Unlike Play, Stop doesn't check that the clip exists before stopping it
						// by name.
						animation.Stop(this.legacyName);
					}
				}
				if(this.useMecanim && this.mecanimStopState != "")
				{
					Animator animator = ComponentHelper.GetInChildren<Animator>(gameObject);
					if(animator != null)
					{
						// The stop cross fade reuses the play fade length and layer, even when the
						// play mode is Play.
						animator.CrossFade(this.mecanimStopState, this.mecanimFadeLength, this.mecanimLayer);
					}
				}
			}
			if(this.useCustom)
			{
				this.custom.Stop(call);
			}
		}

		/// <summary>
		/// The caller guarantees animation[legacyName] isn't null.
		/// </summary>
		private AnimInfo PlayLegacy(Animation animation)
		{
			AnimationState state = animation[this.legacyName];
			if(this.legacySetSpeed)
			{
				// Speed and layer are written to the state before the play call, so the play
				// already uses them.
				state.speed = this.legacySpeed;
			}
			if(this.legacySetLayer)
			{
				state.layer = this.legacyLayer;
			}
			if(LegacyAnimationPlayMode.Play == this.legacyPlayMode)
			{
				animation.Play(this.legacyName);
			}
			else if(LegacyAnimationPlayMode.PlayQueued == this.legacyPlayMode)
			{
				animation.PlayQueued(this.legacyName);
			}
			else if(LegacyAnimationPlayMode.CrossFade == this.legacyPlayMode)
			{
				animation.CrossFade(this.legacyName, this.legacyFadeLength);
			}
			else if(LegacyAnimationPlayMode.CrossFadeQueued == this.legacyPlayMode)
			{
				animation.CrossFadeQueued(this.legacyName, this.legacyFadeLength);
			}
			else if(LegacyAnimationPlayMode.Blend == this.legacyPlayMode)
			{
				// Blends toward full weight (1) over the fade length instead of replacing other
				// animations.
				animation.Blend(this.legacyName, 1, this.legacyFadeLength);
			}
			else if(LegacyAnimationPlayMode.Stop == this.legacyPlayMode)
			{
				animation.Stop(this.legacyName);
				// Stop and Sample return None, so they never count as the longest animation.
				return AnimInfo.None;
			}
			else if(LegacyAnimationPlayMode.Sample == this.legacyPlayMode)
			{
				animation.Sample();
				return AnimInfo.None;
			}
			return new AnimInfo(AnimationSystem.Legacy, this.legacyName,
				AnimationHelper.GetLength(animation, this.legacyName));
		}

		/// <summary>
		/// The play mode here is Play or CrossFade, since Play filters out None.
		/// </summary>
		private AnimInfo PlayMecanim(Animator animator)
		{
			if(MecanimPlayMode.Play == this.mecanimPlayMode)
			{
				animator.Play(this.mecanimState, this.mecanimLayer);
			}
			else if(MecanimPlayMode.CrossFade == this.mecanimPlayMode)
			{
				animator.CrossFade(this.mecanimState, this.mecanimFadeLength, this.mecanimLayer);
			}
			// Fixed returns mecanimDuration as it is; for example, 1.5 stays 1.5 whatever the
			// clip's length. Otherwise the clip is looked up by the state's name, so the clip and
			// the state must share a name.
			float length = MecanimDurationType.Fixed == this.mecanimDurationType ?
				this.mecanimDuration : AnimationHelper.GetClipLength(animator, this.mecanimState);
			return new AnimInfo(AnimationSystem.Mecanim, this.mecanimState, length);
		}

		/// <summary>
		/// Picks which of two infos Play keeps as it folds in each part.
		/// </summary>
		private static AnimInfo Longer(AnimInfo current, AnimInfo other)
		{
			// Ties keep current, so an earlier part wins: with a legacy length of 2 and a mecanim
			// length of 2, the legacy info stays. An empty current name is always replaced, even
			// by a shorter or zero-length info.
			return other.length > current.length || current.name == "" ? other : current;
		}
	}
}
