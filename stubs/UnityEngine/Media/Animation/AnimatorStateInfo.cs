// Stand-in for Unity's AnimatorStateInfo (UnityEngine): a snapshot of an Animator layer's state (hashes of its names, length, loop, normalized time, speed).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private int m_FullPath;
		private int m_Name;
		private int m_Path;
		private int m_Tag;
		private float m_Length;
		private float m_NormalizedTime;
		private float m_Speed;
		private float m_SpeedMultiplier;
		private bool m_Loop;

		internal AnimatorStateInfo(int fullPath, int shortName, int tag, float length, float normalizedTime, float speed, bool loop)
		{
			this.m_FullPath = fullPath;
			this.m_Name = shortName;
			this.m_Path = fullPath;
			this.m_Tag = tag;
			this.m_Length = length;
			this.m_NormalizedTime = normalizedTime;
			this.m_Speed = speed;
			// In this stub speedMultiplier is always 1; in Unity it reports the value of the
			// state's speed multiplier parameter.
			this.m_SpeedMultiplier = 1f;
			this.m_Loop = loop;
		}

		public int fullPathHash
		{
			get { return this.m_FullPath; }
		}

		public int shortNameHash
		{
			get { return this.m_Name; }
		}

		public int nameHash
		{
			get { return this.m_Path; }
		}

		public int tagHash
		{
			get { return this.m_Tag; }
		}

		public float length
		{
			get { return this.m_Length; }
		}

		public float normalizedTime
		{
			get { return this.m_NormalizedTime; }
		}

		public float speed
		{
			get { return this.m_Speed; }
		}

		public float speedMultiplier
		{
			get { return this.m_SpeedMultiplier; }
		}

		public bool loop
		{
			get { return this.m_Loop; }
		}

		// the state's name, or its full path "Layer.State"
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == this.m_FullPath || hash == this.m_Name;
		}

		public bool IsTag(string tag)
		{
			return Animator.StringToHash(tag) == this.m_Tag;
		}
	}
}
