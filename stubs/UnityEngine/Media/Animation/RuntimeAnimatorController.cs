// Stand-in for Unity's RuntimeAnimatorController (UnityEngine): a named controller listing its animation clips (the host makes one with EngineHost.CreateAnimatorController; a name in the data gives a blank one without clips).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];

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
	}
}
