// Stand-in for Unity's PlayableAsset (UnityEngine.Playables): a named asset of a duration in seconds (the host makes one with EngineHost.CreatePlayableAsset; a name in the data gives a blank one of duration 0).
namespace UnityEngine.Playables
{
	public class PlayableAsset : ScriptableObject
	{
		internal double m_Duration;

		public PlayableAsset()
		{
		}

		public virtual double duration
		{
			get { return this.m_Duration; }
		}
	}
}
