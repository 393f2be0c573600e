/*
 * Playable machine action: none, start or stop.
 */
namespace Makinom
{
	public enum PlayableMachinePlayType
	{
		None = 0,
		Start,
		Stop
	}
}
