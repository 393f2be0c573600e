// Stand-ins for Unity's Motion and AnimationClip (UnityEngine): a named clip with a length, frame rate and wrap mode; it holds no curves (the host makes clips of a length with EngineHost.CreateAnimationClip).
namespace UnityEngine
{
	public class Motion : Object
	{
		public Motion()
		{
		}
	}

	public sealed class AnimationClip : Motion
	{
		internal float m_Length;
		private float m_FrameRate = 60f;
		private WrapMode m_WrapMode = WrapMode.Default;
		private bool m_Legacy;

		// a blank clip (what a name in the data resolves to): length 0
		public AnimationClip()
		{
		}

		// seconds
		public float length
		{
			get { return this.m_Length; }
		}

		public float frameRate
		{
			get { return this.m_FrameRate; }
			set { this.m_FrameRate = value; }
		}

		public WrapMode wrapMode
		{
			get { return this.m_WrapMode; }
			set { this.m_WrapMode = value; }
		}

		public bool legacy
		{
			get { return this.m_Legacy; }
			set { this.m_Legacy = value; }
		}

		// the clip loops when its wrap mode says so
		public bool isLooping
		{
			get { return this.m_WrapMode == WrapMode.Loop || this.m_WrapMode == WrapMode.PingPong; }
		}
	}
}
