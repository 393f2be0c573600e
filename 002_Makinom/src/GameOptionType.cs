/*
 * Game option kinds: custom, the volume and mute settings, text speed, accept and cancel.
 */
namespace Makinom
{
	public enum GameOptionType
	{
		Custom = 0,
		MusicVolume,
		SoundVolume,
		TextSpeed,
		GlobalVolume,
		MuteGlobalVolume,
		MuteMusicVolume,
		MuteSoundVolume,
		Accept,
		Cancel
	}
}
