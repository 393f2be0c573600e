// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled (OnEnable/OnDisable follow), written from the project's calls.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public Behaviour()
		{
		}

		public bool enabled
		{
			get { return this.m_Enabled; }
			set
			{
				if(this.m_Enabled != value)
				{
					this.m_Enabled = value;
					CoreRuntime.RefreshComponent(this);
				}
			}
		}

		// true once OnEnable has been sent and until OnDisable: enabled, on an active object in a scene
		public bool isActiveAndEnabled
		{
			get { return this.m_EnableSent && !this.m_Destroyed; }
		}
	}
}
