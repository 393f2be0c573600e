namespace Makinom
{
	/// <summary>
	/// Volume change: set, fade, mute or unmute.
	/// </summary>
	public enum VolumeChangeType
	{
		Set = 0,
		Fade,
		Mute,
		Unmute
	}
}
