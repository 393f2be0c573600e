// Stand-in for Unity's legacy ParticleEmitter (UnityEngine): a component whose enabled and emit flags are kept as set.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		private bool m_Enabled = true;
		private bool m_Emit = true;

		public bool enabled
		{
			get { return this.m_Enabled; }
			set { this.m_Enabled = value; }
		}

		public bool emit
		{
			get { return this.m_Emit; }
			set { this.m_Emit = value; }
		}
	}
}
