/*
 * Plays or stops a legacy animation (Animation component) for the Play Legacy Animation node:
 * the animation's name, how it's played (play, queued, cross fade, blend, stop, sample) and the
 * settings that play type uses. Init sets the state's layer and speed first, if enabled; Play
 * starts the animation and returns its name and length (the clip's length at the state's speed).
 */
using UnityEngine;

namespace Makinom.Schematics
{
	public class SchematicLegacyAnimation : BaseData
	{
		/// <summary>
		/// Init and Play each resolve this separately. Play returns AnimInfo.None when the name
		/// resolves to null or empty text.
		/// </summary>
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be played or stopped.", "")]
		public SchematicString name = new SchematicString();

		[EditorHelp("Play Type", "Select how the animation will be played:\n- Play: Plays the animation.\n- Play Queued: Plays the animation after the other animations finished.\n- Cross Fade: Fades the animation in and the other animations out.\n- Cross Fade Queued: Cross fades the animation after the other animations finished.\n- Blend: Blends the animation towards a target weight.\n- Stop: Stops the animation.\n- Sample: Samples the animation at its current state.", "")]
		[EditorInfo(separator = true)]
		public LegacyAnimationPlayMode playType = LegacyAnimationPlayMode.Play;

		[EditorHelp("Play Mode", "Select which other animations will be stopped:\n- Stop Same Layer: Animations on the same layer are stopped.\n- Stop All: All animations are stopped.", "")]
		[EditorLayout(new string[] { "playType", "playType", "playType", "playType" },
			new object[] { LegacyAnimationPlayMode.Play, LegacyAnimationPlayMode.PlayQueued, LegacyAnimationPlayMode.CrossFade, LegacyAnimationPlayMode.CrossFadeQueued },
			needed = Needed.One, endCheckGroup = true)]
		public PlayMode playMode = PlayMode.StopSameLayer;

		[EditorHelp("Queue Mode", "Select when the animation starts:\n- Complete Others: After all other animations stopped playing.\n- Play Now: Starts a duplicate of the animation immediately.", "")]
		[EditorLayout(new string[] { "playType", "playType" },
			new object[] { LegacyAnimationPlayMode.PlayQueued, LegacyAnimationPlayMode.CrossFadeQueued },
			needed = Needed.One, endCheckGroup = true)]
		public QueueMode queueMode = QueueMode.CompleteOthers;

		/// <summary>
		/// Cross Fade, Cross Fade Queued and Blend read this through GetFadeLength, never directly.
		/// </summary>
		[EditorHelp("Fade Length (s)", "The time in seconds used to fade the animation.", "")]
		[EditorLayout(new string[] { "playType", "playType", "playType" },
			new object[] { LegacyAnimationPlayMode.CrossFade, LegacyAnimationPlayMode.CrossFadeQueued, LegacyAnimationPlayMode.Blend },
			needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public SchematicFloat fadeLength;

		/// <summary>
		/// When this is null, Blend uses a weight of 1.
		/// </summary>
		[EditorHelp("Target Weight", "The weight the animation is blended towards.", "")]
		[EditorLayout("playType", LegacyAnimationPlayMode.Blend, endCheckGroup = true, autoInit = true)]
		public SchematicFloat targetWeight;

		[EditorHelp("Set Layer", "Set the layer of the animation before playing it.", "")]
		[EditorInfo(separator = true)]
		public bool setLayer = false;

		/// <summary>
		/// The (int) cast truncates toward zero, so 2.7 becomes layer 2 and -0.5 becomes layer 0.
		/// </summary>
		[EditorHelp("Layer", "The layer the animation is set to.\nThe value will be converted to an integer value.", "")]
		[EditorLayout("setLayer", true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat layer;

		[EditorHelp("Set Speed", "Set the speed of the animation before playing it.", "")]
		public bool setSpeed = false;

		/// <summary>
		/// The speed also scales the length Play reports: a 2 s clip at speed 2 reports 1 s. Init
		/// must therefore run before Play for the speed to count.
		/// </summary>
		[EditorHelp("Speed", "The speed the animation is set to, 1 being the normal speed.", "")]
		[EditorLayout("setSpeed", true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat speed;

		public SchematicLegacyAnimation()
		{
		}

		/// <summary>
		/// Sets the layer and speed of the animation's state, as enabled.
		/// </summary>
		public void Init(Schematic schematic, Animation animation)
		{
			if(animation != null)
			{
				AnimationState state = animation[name.GetValue(schematic)];
				// An unknown name finds no state, and Init then changes nothing.
				if(state != null)
				{
					// A null value is skipped even when its toggle is on.
					if(setLayer && layer != null)
					{
						state.layer = (int)layer.GetValue(schematic);
					}
					if(setSpeed && speed != null)
					{
						state.speed = speed.GetValue(schematic);
					}
				}
			}
		}

		/// <summary>
		/// Plays (or stops) the animation and returns its name and length in seconds; the length
		/// is 0 when stopping or when the animation isn't found.
		/// </summary>
		public AnimInfo Play(Schematic schematic, Animation animation)
		{
			string animationName = name.GetValue(schematic);
			// This early exit returns AnimInfo.None, unlike the later exits, which keep the name
			// and report a length of 0.
			if(animation == null || string.IsNullOrEmpty(animationName))
			{
				return AnimInfo.None;
			}
			// The state is looked up before playing and is null for an unknown name. It supplies
			// the reported length unless a queued call replaces it.
			AnimationState state = animation[animationName];

			if(LegacyAnimationPlayMode.Stop == playType)
			{
				animation.Stop(animationName);
				// Stopping always reports a length of 0.
				return new AnimInfo(AnimationSystem.Legacy, animationName, 0);
			}
			else if(LegacyAnimationPlayMode.Play == playType)
			{
				animation.Play(animationName, playMode);
			}
			else if(LegacyAnimationPlayMode.PlayQueued == playType)
			{
				// With Play Now, the queue call returns a duplicate state, which replaces the
				// looked-up one. A null result keeps the original.
				AnimationState queued = animation.PlayQueued(animationName, queueMode, playMode);
				if(queued != null)
				{
					state = queued;
				}
			}
			else if(LegacyAnimationPlayMode.CrossFade == playType)
			{
				animation.CrossFade(animationName, GetFadeLength(schematic), playMode);
			}
			else if(LegacyAnimationPlayMode.CrossFadeQueued == playType)
			{
				AnimationState queued = animation.CrossFadeQueued(animationName, GetFadeLength(schematic), queueMode, playMode);
				if(queued != null)
				{
					state = queued;
				}
			}
			else if(LegacyAnimationPlayMode.Blend == playType)
			{
				animation.Blend(animationName,
					targetWeight != null ? targetWeight.GetValue(schematic) : 1.0f,
					GetFadeLength(schematic));
			}
			else if(LegacyAnimationPlayMode.Sample == playType)
			{
				if(state != null)
				{
					// The state is enabled only around Sample, so its pose is written once and the
					// animation is not left running.
					state.enabled = true;
					animation.Sample();
					state.enabled = false;
				}
				return new AnimInfo(AnimationSystem.Legacy, animationName, 0);
			}

			if(state == null)
			{
				// The animation may still have been asked to play, but with no state its length is
				// unknown and reported as 0.
				return new AnimInfo(AnimationSystem.Legacy, animationName, 0);
			}
			// Abs turns a reversed speed into a positive length. For example, length 3 at speed
			// -1.5 gives 2 s. Speed 0 would divide by zero, so the plain clip length is used
			// instead.
			float stateSpeed = Mathf.Abs(state.speed);
			return new AnimInfo(AnimationSystem.Legacy, animationName,
				stateSpeed > 0 ? state.length / stateSpeed : state.length);
		}

		private float GetFadeLength(Schematic schematic)
		{
			// Negative fade lengths become 0, and 0.3 s is used when no fade length is set.
			return fadeLength != null ? Mathf.Max(0, fadeLength.GetValue(schematic)) : 0.3f;
		}

		public override string ToString()
		{
			// The result is the play type, then the name setting's own text, for example
			// "CrossFade" followed by the name.
			return playType + " " + name.ToString();
		}
	}
}
