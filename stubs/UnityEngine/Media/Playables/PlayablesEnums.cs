// Stand-ins for Unity's playable enums (UnityEngine.Playables): the director's play state, wrap mode and update mode.
namespace UnityEngine.Playables
{
	public enum PlayState
	{
		Paused = 0,
		Playing = 1
	}

	public enum DirectorWrapMode
	{
		Hold = 0,
		Loop = 1,
		None = 2
	}

	public enum DirectorUpdateMode
	{
		DSPClock = 0,
		GameTime = 1,
		UnscaledGameTime = 2,
		Manual = 3
	}
}
