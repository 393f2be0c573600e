// Stand-in for Unity's Animator (UnityEngine): parameters by name or hash, states played or cross-faded by name per layer whose time advances with speed in the media frame, layer weights, the state behaviours' enter, update and exit callbacks, and the IK, root, body and target values kept as set (no avatar, no curves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal static readonly MediaList<Animator> s_All = new MediaList<Animator>();

		// a state playing in a layer
		private sealed class StateRun
		{
			internal string name;
			internal int fullPathHash;
			internal int shortNameHash;
			internal float length;
			internal bool loop;
			internal float time;

			internal AnimatorStateInfo Info()
			{
				float normalized = this.length > 0f ? this.time / this.length : (this.time > 0f ? 1f : 0f);
				return new AnimatorStateInfo(this.fullPathHash, this.shortNameHash, 0, this.length, normalized, 1f, this.loop);
			}
		}

		private sealed class Layer
		{
			internal string name;
			internal float weight;
			internal StateRun current;
			internal StateRun next;
			internal float transitionDuration;
			internal float transitionTime;
			// the states whose behaviours got OnStateEnter and not yet OnStateExit
			internal List<StateRun> entered = new List<StateRun>();
		}

		private sealed class IKGoal
		{
			internal bool hasPosition;
			internal Vector3 position;
			internal bool hasRotation;
			internal Quaternion rotation = Quaternion.identity;
			internal float positionWeight;
			internal float rotationWeight;
		}

		private RuntimeAnimatorController m_Controller;
		private float m_Speed = 1f;
		private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;
		private AnimatorCullingMode m_CullingMode = AnimatorCullingMode.AlwaysAnimate;
		private bool m_ApplyRootMotion;

		// runtime state: not copied by Instantiate (a copy starts like a new animator)
		[NonSerialized]
		private Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		[NonSerialized]
		private Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		[NonSerialized]
		private Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		[NonSerialized]
		private List<Layer> m_Layers = new List<Layer>();
		[NonSerialized]
		private IKGoal[] m_IK = new IKGoal[4];
		[NonSerialized]
		private Vector3? m_BodyPosition;
		[NonSerialized]
		private Quaternion? m_BodyRotation;
		[NonSerialized]
		private Vector3? m_RootPosition;
		[NonSerialized]
		private Quaternion? m_RootRotation;
		[NonSerialized]
		private Vector3 m_LookAtPosition;
		[NonSerialized]
		private float[] m_LookAtWeights = new float[] { 0f, 0f, 1f, 0f, 0.5f };
		[NonSerialized]
		private AvatarTarget m_Target = AvatarTarget.Root;
		[NonSerialized]
		private float m_TargetNormalizedTime;
		[NonSerialized]
		private float m_FeetPivotActive;

		// names seen by StringToHash, so that the hash overloads can name their state
		private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		public Animator()
		{
			s_All.Add(this);
		}

		public static int StringToHash(string name)
		{
			int hash = MediaHash.StringHash(name);
			if(name != null && !s_Names.ContainsKey(hash))
			{
				s_Names[hash] = name;
			}
			return hash;
		}


		/*
		============================================================================
		Settings
		============================================================================
		*/
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return this.m_Controller; }
			set
			{
				if(!object.ReferenceEquals(this.m_Controller, value))
				{
					this.m_Controller = value;
					this.m_Layers.Clear();
				}
			}
		}

		public float speed
		{
			get { return this.m_Speed; }
			set { this.m_Speed = value; }
		}

		public AnimatorUpdateMode updateMode
		{
			get { return this.m_UpdateMode; }
			set { this.m_UpdateMode = value; }
		}

		public AnimatorCullingMode cullingMode
		{
			get { return this.m_CullingMode; }
			set { this.m_CullingMode = value; }
		}

		public bool applyRootMotion
		{
			get { return this.m_ApplyRootMotion; }
			set { this.m_ApplyRootMotion = value; }
		}

		public float feetPivotActive
		{
			get { return this.m_FeetPivotActive; }
			set { this.m_FeetPivotActive = value; }
		}


		/*
		============================================================================
		Parameters
		============================================================================
		*/
		public float GetFloat(string name)
		{
			return this.GetFloat(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			float value;
			return this.m_Floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetFloat(string name, float value)
		{
			this.SetFloat(StringToHash(name), value);
		}

		public void SetFloat(int id, float value)
		{
			this.m_Floats[id] = value;
		}

		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			this.SetFloat(StringToHash(name), value, dampTime, deltaTime);
		}

		// moves towards the value, reaching it after about dampTime seconds of such calls
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			if(dampTime <= 0f)
			{
				this.m_Floats[id] = value;
				return;
			}
			float current = this.GetFloat(id);
			this.m_Floats[id] = current + (value - current) * Mathf.Clamp01(deltaTime / (dampTime + deltaTime));
		}

		public int GetInteger(string name)
		{
			return this.GetInteger(StringToHash(name));
		}

		public int GetInteger(int id)
		{
			int value;
			return this.m_Ints.TryGetValue(id, out value) ? value : 0;
		}

		public void SetInteger(string name, int value)
		{
			this.SetInteger(StringToHash(name), value);
		}

		public void SetInteger(int id, int value)
		{
			this.m_Ints[id] = value;
		}

		public bool GetBool(string name)
		{
			return this.GetBool(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			bool value;
			return this.m_Bools.TryGetValue(id, out value) && value;
		}

		public void SetBool(string name, bool value)
		{
			this.SetBool(StringToHash(name), value);
		}

		public void SetBool(int id, bool value)
		{
			this.m_Bools[id] = value;
		}

		// a trigger is a bool that stays set until reset (no transitions consume it here)
		public void SetTrigger(string name)
		{
			this.SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			this.m_Bools[id] = true;
		}

		public void ResetTrigger(string name)
		{
			this.ResetTrigger(StringToHash(name));
		}

		public void ResetTrigger(int id)
		{
			this.m_Bools[id] = false;
		}


		/*
		============================================================================
		States and layers
		============================================================================
		*/
		public int layerCount
		{
			get { return Math.Max(1, this.m_Layers.Count); }
		}

		public string GetLayerName(int layerIndex)
		{
			return this.GetLayer(layerIndex).name;
		}

		public int GetLayerIndex(string layerName)
		{
			for(int i = 0; i < this.layerCount; i++)
			{
				if(this.GetLayer(i).name == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public float GetLayerWeight(int layerIndex)
		{
			return layerIndex == 0 ? 1f : this.GetLayer(layerIndex).weight;
		}

		// the base layer's weight is always 1
		public void SetLayerWeight(int layerIndex, float weight)
		{
			if(layerIndex > 0)
			{
				this.GetLayer(layerIndex).weight = weight;
			}
		}

		public void Play(string stateName)
		{
			this.Play(StringToHash(stateName), -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			this.Play(StringToHash(stateName), layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash)
		{
			this.Play(stateNameHash, -1, float.NegativeInfinity);
		}

		public void Play(int stateNameHash, int layer)
		{
			this.Play(stateNameHash, layer, float.NegativeInfinity);
		}

		// the state becomes the layer's current one at normalizedTime (-Infinity: from the start, or on from where it is if it already plays); its behaviours are called in the next Update
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			// A negative layer means layer 0 here; Unity instead plays the state in the first
			// layer that has it.
			Layer target = this.GetLayer(layer < 0 ? 0 : layer);
			StateRun run = this.MakeRun(target, stateNameHash);
			if(float.IsNegativeInfinity(normalizedTime) && target.current != null && target.current.shortNameHash == run.shortNameHash)
			{
				run = target.current;
			}
			else if(!float.IsNegativeInfinity(normalizedTime))
			{
				run.time = normalizedTime * run.length;
			}
			target.current = run;
			target.next = null;
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			this.CrossFade(StringToHash(stateName), normalizedTransitionDuration, -1, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
		{
			this.CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			this.CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset);
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration)
		{
			this.CrossFade(stateHashName, normalizedTransitionDuration, -1, float.NegativeInfinity);
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer)
		{
			this.CrossFade(stateHashName, normalizedTransitionDuration, layer, float.NegativeInfinity);
		}

		// a transition to the state over a part of the current state's length; the state becomes current when it ends
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			Layer target = this.GetLayer(layer < 0 ? 0 : layer);
			StateRun run = this.MakeRun(target, stateHashName);
			if(!float.IsNegativeInfinity(normalizedTimeOffset))
			{
				run.time = normalizedTimeOffset * run.length;
			}
			float duration = target.current != null ? normalizedTransitionDuration * target.current.length : 0f;
			if(duration <= 0f)
			{
				target.current = run;
				target.next = null;
				return;
			}
			target.next = run;
			target.transitionDuration = duration;
			target.transitionTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer layer = this.GetLayer(layerIndex);
			return layer.current != null ? layer.current.Info() : new AnimatorStateInfo();
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			Layer layer = this.GetLayer(layerIndex);
			return layer.next != null ? layer.next.Info() : new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			return this.GetLayer(layerIndex).next != null;
		}

		// advances the animator by deltaTime seconds (as the media frame does each frame)
		public void Update(float deltaTime)
		{
			// States change only through Play and CrossFade; the controller's transitions and
			// their parameter conditions are never evaluated, unlike Unity.
			float step = deltaTime * this.m_Speed;
			for(int i = 0; i < this.m_Layers.Count; i++)
			{
				Layer layer = this.m_Layers[i];
				if(layer.current != null)
				{
					layer.current.time += step;
				}
				if(layer.next != null)
				{
					layer.next.time += step;
					layer.transitionTime += step;
					if(layer.transitionTime >= layer.transitionDuration)
					{
						layer.current = layer.next;
						layer.next = null;
					}
				}
				this.CallBehaviours(i, layer);
			}
		}

		// back to the start: no state plays, parameters and kept values are cleared
		public void Rebind()
		{
			this.m_Layers.Clear();
			this.m_Floats.Clear();
			this.m_Ints.Clear();
			this.m_Bools.Clear();
			this.m_IK = new IKGoal[4];
			this.m_BodyPosition = null;
			this.m_BodyRotation = null;
			this.m_RootPosition = null;
			this.m_RootRotation = null;
		}


		/*
		============================================================================
		Body, root, IK and targets
		============================================================================
		*/
		public Vector3 bodyPosition
		{
			get { return this.m_BodyPosition.HasValue ? this.m_BodyPosition.Value : this.transform.position; }
			set { this.m_BodyPosition = value; }
		}

		public Quaternion bodyRotation
		{
			get { return this.m_BodyRotation.HasValue ? this.m_BodyRotation.Value : this.transform.rotation; }
			set { this.m_BodyRotation = value; }
		}

		public Vector3 rootPosition
		{
			get { return this.m_RootPosition.HasValue ? this.m_RootPosition.Value : this.transform.position; }
			set { this.m_RootPosition = value; }
		}

		public Quaternion rootRotation
		{
			get { return this.m_RootRotation.HasValue ? this.m_RootRotation.Value : this.transform.rotation; }
			set { this.m_RootRotation = value; }
		}

		// no root motion is animated
		public Vector3 deltaPosition
		{
			get { return Vector3.zero; }
		}

		public Quaternion deltaRotation
		{
			get { return Quaternion.identity; }
		}

		public Vector3 pivotPosition
		{
			get { return this.transform.position; }
		}

		// the target set by SetTarget: the object itself, as there are no avatar bones
		public Vector3 targetPosition
		{
			get { return this.transform.position; }
		}

		public Quaternion targetRotation
		{
			get { return this.transform.rotation; }
		}

		public void SetTarget(AvatarTarget targetIndex, float targetNormalizedTime)
		{
			this.m_Target = targetIndex;
			this.m_TargetNormalizedTime = targetNormalizedTime;
		}

		public Vector3 GetIKPosition(AvatarIKGoal goal)
		{
			IKGoal ik = this.GetIK(goal);
			return ik.hasPosition ? ik.position : this.transform.position;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
		{
			IKGoal ik = this.GetIK(goal);
			ik.position = goalPosition;
			ik.hasPosition = true;
		}

		public Quaternion GetIKRotation(AvatarIKGoal goal)
		{
			IKGoal ik = this.GetIK(goal);
			return ik.hasRotation ? ik.rotation : this.transform.rotation;
		}

		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
		{
			IKGoal ik = this.GetIK(goal);
			ik.rotation = goalRotation;
			ik.hasRotation = true;
		}

		public float GetIKPositionWeight(AvatarIKGoal goal)
		{
			return this.GetIK(goal).positionWeight;
		}

		public void SetIKPositionWeight(AvatarIKGoal goal, float value)
		{
			this.GetIK(goal).positionWeight = Mathf.Clamp01(value);
		}

		public float GetIKRotationWeight(AvatarIKGoal goal)
		{
			return this.GetIK(goal).rotationWeight;
		}

		public void SetIKRotationWeight(AvatarIKGoal goal, float value)
		{
			this.GetIK(goal).rotationWeight = Mathf.Clamp01(value);
		}

		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
			this.m_LookAtPosition = lookAtPosition;
		}

		public void SetLookAtWeight(float weight)
		{
			this.SetLookAtWeight(weight, 0f, 1f, 0f, 0.5f);
		}

		public void SetLookAtWeight(float weight, float bodyWeight)
		{
			this.SetLookAtWeight(weight, bodyWeight, 1f, 0f, 0.5f);
		}

		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight)
		{
			this.SetLookAtWeight(weight, bodyWeight, headWeight, 0f, 0.5f);
		}

		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight)
		{
			this.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, 0.5f);
		}

		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
		{
			this.m_LookAtWeights = new float[] { Mathf.Clamp01(weight), Mathf.Clamp01(bodyWeight), Mathf.Clamp01(headWeight), Mathf.Clamp01(eyesWeight), Mathf.Clamp01(clampWeight) };
		}

		// the child object named like the bone (e.g. "Hips"), null if there is none
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			if(humanBoneId < HumanBodyBones.Hips || humanBoneId >= HumanBodyBones.LastBone)
			{
				throw new IndexOutOfRangeException("humanBoneId must be between 0 and " + HumanBodyBones.LastBone);
			}
			return FindChild(this.transform, humanBoneId.ToString());
		}


		/*
		============================================================================
		Internals
		============================================================================
		*/
		private Layer GetLayer(int index)
		{
			if(index < 0)
			{
				throw new IndexOutOfRangeException("Invalid Layer Index '" + index + "'");
			}
			// Any non-negative index creates layers up to it, so layerCount grows with use; in
			// Unity the layers come from the controller and an index past them is an error.
			while(this.m_Layers.Count <= index)
			{
				Layer layer = new Layer();
				layer.name = this.m_Layers.Count == 0 ? "Base Layer" : "Layer " + this.m_Layers.Count;
				layer.weight = this.m_Layers.Count == 0 ? 1f : 0f;
				this.m_Layers.Add(layer);
			}
			return this.m_Layers[index];
		}

		// a state by the hash of its name or full path "Layer.State"; its length and loop come from the controller's clip of the same name (else 1 second, not looping)
		private StateRun MakeRun(Layer layer, int hash)
		{
			StateRun run = new StateRun();
			string name;
			// Unity logs that the state could not be found and plays nothing; here any hash
			// becomes a 1-second state.
			if(!s_Names.TryGetValue(hash, out name))
			{
				// a hash of a name never seen: the state is known by the hash alone
				run.name = "";
				run.shortNameHash = hash;
				run.fullPathHash = hash;
				run.length = 1f;
				return run;
			}
			string prefix = layer.name + ".";
			string shortName = name.StartsWith(prefix, StringComparison.Ordinal) ? name.Substring(prefix.Length) : name;
			run.name = shortName;
			run.shortNameHash = StringToHash(shortName);
			run.fullPathHash = StringToHash(prefix + shortName);
			AnimationClip clip = (object)this.m_Controller != null ? this.m_Controller.FindClip(shortName) : null;
			run.length = (object)clip != null ? clip.length : 1f;
			run.loop = (object)clip != null && clip.isLooping;
			return run;
		}

		// the states that stopped playing exit, the new ones enter, the others update (the current and, in a transition, the next)
		private void CallBehaviours(int layerIndex, Layer layer)
		{
			// Only enter, update and exit are called; OnStateMove and OnStateIK, which Unity also
			// calls, never are.
			for(int i = layer.entered.Count - 1; i >= 0; i--)
			{
				StateRun run = layer.entered[i];
				if(run != layer.current && run != layer.next)
				{
					layer.entered.RemoveAt(i);
					foreach(StateMachineBehaviour behaviour in this.StateBehaviours(layerIndex, run.name))
					{
						behaviour.OnStateExit(this, run.Info(), layerIndex);
					}
				}
			}
			foreach(StateRun run in new StateRun[] { layer.current, layer.next })
			{
				if(run == null)
				{
					continue;
				}
				bool entered = layer.entered.Contains(run);
				if(!entered)
				{
					layer.entered.Add(run);
				}
				foreach(StateMachineBehaviour behaviour in this.StateBehaviours(layerIndex, run.name))
				{
					if(entered)
					{
						behaviour.OnStateUpdate(this, run.Info(), layerIndex);
					}
					else
					{
						behaviour.OnStateEnter(this, run.Info(), layerIndex);
					}
				}
			}
		}

		// the behaviours the controller attaches to the state (the host's instances: Unity makes copies per animator)
		private StateMachineBehaviour[] StateBehaviours(int layerIndex, string stateName)
		{
			return (object)this.m_Controller != null ? this.m_Controller.FindBehaviours(layerIndex, stateName) : new StateMachineBehaviour[0];
		}

		private IKGoal GetIK(AvatarIKGoal goal)
		{
			int index = (int)goal;
			if(index < 0 || index >= this.m_IK.Length)
			{
				throw new IndexOutOfRangeException("Invalid IK goal " + goal);
			}
			if(this.m_IK[index] == null)
			{
				this.m_IK[index] = new IKGoal();
			}
			return this.m_IK[index];
		}

		private static Transform FindChild(Transform parent, string name)
		{
			for(int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if(child.name == name)
				{
					return child;
				}
				Transform found = FindChild(child, name);
				if((object)found != null)
				{
					return found;
				}
			}
			return null;
		}

		// one media frame: scaled time, or unscaled in UnscaledTime mode
		internal void Advance()
		{
			// AnimatePhysics mode still steps here on scaled frame time, not in the physics loop
			// as in Unity, and cullingMode is ignored.
			this.Update(this.m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}
	}
}
