/*
 * Modes for a fade, from none or stop to blink, fade and flash.
 */
namespace Makinom
{
	public enum FadeType
	{
		None,
		Stop,
		Blink,
		Fade,
		Flash
	}
}
