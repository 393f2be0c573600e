// Stand-in for Unity's RuntimeAnimatorController (UnityEngine): a named controller listing its animation clips and the behaviours on its states (the host makes one with EngineHost.CreateAnimatorController and attaches behaviours with AddStateBehaviour; a name in the data gives a blank one without clips).
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];

		// the behaviours by "layer index/state name"
		private Dictionary<string, List<StateMachineBehaviour>> m_Behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

		public RuntimeAnimatorController()
		{
		}

		public AnimationClip[] animationClips
		{
			get { return (AnimationClip[])this.m_Clips.Clone(); }
		}

		// the clip named like the state, null if there is none
		internal AnimationClip FindClip(string stateName)
		{
			for(int i = 0; i < this.m_Clips.Length; i++)
			{
				if((object)this.m_Clips[i] != null && this.m_Clips[i].name == stateName)
				{
					return this.m_Clips[i];
				}
			}
			return null;
		}

		// the host attaches a behaviour to a state of a layer, as the controller asset does; the Animators playing it call that instance
		public void AddStateBehaviour(int layerIndex, string stateName, StateMachineBehaviour behaviour)
		{
			string key = layerIndex + "/" + stateName;
			if(!this.m_Behaviours.ContainsKey(key))
			{
				this.m_Behaviours[key] = new List<StateMachineBehaviour>();
			}
			this.m_Behaviours[key].Add(behaviour);
		}

		internal StateMachineBehaviour[] FindBehaviours(int layerIndex, string stateName)
		{
			List<StateMachineBehaviour> list;
			return this.m_Behaviours.TryGetValue(layerIndex + "/" + stateName, out list) ? list.ToArray() : new StateMachineBehaviour[0];
		}
	}
}
