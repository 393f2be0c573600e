// Part of the stand-in's host entry (UnityEngine.EngineHost): the media frame that advances audio, legacy animation, animators, navmesh agents, playable directors and particle systems; their reset; and the host's ways to make clips, controllers and timelines of a length.
using System;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.Playables;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// each enabled component on an active object moves on by one frame
		static partial void OnMediaFrame(float deltaTime)
		{
			float unscaled = Time.unscaledDeltaTime;
			AudioSource[] sources = AudioSource.s_All.Live();
			for(int i = 0; i < sources.Length; i++)
			{
				if(sources[i].isActiveAndEnabled)
				{
					sources[i].Advance(unscaled);
				}
			}
			Animation[] animations = Animation.s_All.Live();
			for(int i = 0; i < animations.Length; i++)
			{
				if(animations[i].isActiveAndEnabled)
				{
					animations[i].Advance(deltaTime);
				}
			}
			Animator[] animators = Animator.s_All.Live();
			for(int i = 0; i < animators.Length; i++)
			{
				if(animators[i].isActiveAndEnabled)
				{
					animators[i].Advance();
				}
			}
			NavMeshAgent[] agents = NavMeshAgent.s_All.Live();
			for(int i = 0; i < agents.Length; i++)
			{
				if(agents[i].isActiveAndEnabled)
				{
					agents[i].Advance(deltaTime);
				}
			}
			PlayableDirector[] directors = PlayableDirector.s_All.Live();
			for(int i = 0; i < directors.Length; i++)
			{
				if(directors[i].isActiveAndEnabled)
				{
					directors[i].Advance();
				}
			}
			ParticleSystem[] systems = ParticleSystem.s_All.Live();
			for(int i = 0; i < systems.Length; i++)
			{
				if(!object.ReferenceEquals(systems[i].gameObject, null) && systems[i].gameObject.activeInHierarchy)
				{
					systems[i].Advance();
				}
			}
		}

		static partial void ResetMedia()
		{
			AudioSource.s_All.Clear();
			Animation.s_All.Clear();
			Animator.s_All.Clear();
			NavMeshAgent.s_All.Clear();
			PlayableDirector.s_All.Clear();
			ParticleSystem.s_All.Clear();
			Camera.s_All.Clear();
			AudioListener.ResetState();
			NavMesh.ResetAreas();
			Renderer.ResetSortingLayers();
			Shader.ResetFound();
			ScreenCapture.s_Files.Clear();
		}

		/// <summary>
		/// Makes an animation clip of a length in seconds (Unity's clips get theirs from their
		/// curves, which the stand-in doesn't keep).
		/// </summary>
		public static AnimationClip CreateAnimationClip(string name, float length, WrapMode wrapMode)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.m_Length = Math.Max(0f, length);
			clip.wrapMode = wrapMode;
			return clip;
		}

		/// <summary>
		/// Makes an animator controller listing the clips; an Animator's state named like a clip
		/// takes the clip's length and looping.
		/// </summary>
		public static RuntimeAnimatorController CreateAnimatorController(string name, params AnimationClip[] clips)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.name = name;
			controller.m_Clips = clips != null ? (AnimationClip[])clips.Clone() : new AnimationClip[0];
			return controller;
		}

		/// <summary>
		/// Makes a playable asset (a timeline) of a duration in seconds for PlayableDirector.
		/// </summary>
		public static PlayableAsset CreatePlayableAsset(string name, double duration)
		{
			PlayableAsset asset = ScriptableObject.CreateInstance<PlayableAsset>();
			asset.name = name;
			asset.m_Duration = Math.Max(0.0, duration);
			return asset;
		}

		/// <summary>
		/// The files ScreenCapture.CaptureScreenshot has written since the last Reset.
		/// </summary>
		public static IReadOnlyList<string> CapturedScreenshots
		{
			get { return ScreenCapture.s_Files.AsReadOnly(); }
		}
	}
}
