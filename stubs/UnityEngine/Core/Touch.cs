// Stand-in for Unity's Touch and TouchPhase (UnityEngine): one finger on the screen as the host reports it, written from the project's calls.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		private int m_FingerId;
		private Vector2 m_Position;
		private Vector2 m_PositionDelta;
		private float m_TimeDelta;
		private int m_TapCount;
		private TouchPhase m_Phase;

		public int fingerId
		{
			get { return this.m_FingerId; }
			set { this.m_FingerId = value; }
		}

		public Vector2 position
		{
			get { return this.m_Position; }
			set { this.m_Position = value; }
		}

		public Vector2 deltaPosition
		{
			get { return this.m_PositionDelta; }
			set { this.m_PositionDelta = value; }
		}

		public float deltaTime
		{
			get { return this.m_TimeDelta; }
			set { this.m_TimeDelta = value; }
		}

		public int tapCount
		{
			get { return this.m_TapCount; }
			set { this.m_TapCount = value; }
		}

		public TouchPhase phase
		{
			get { return this.m_Phase; }
			set { this.m_Phase = value; }
		}
	}
}
