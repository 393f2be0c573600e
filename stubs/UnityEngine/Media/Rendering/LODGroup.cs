// Stand-in for Unity's LODGroup (UnityEngine): a component whose enabled flag is kept as set.
namespace UnityEngine
{
	public class LODGroup : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return this.m_Enabled; }
			set { this.m_Enabled = value; }
		}
	}
}
