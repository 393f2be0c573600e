/*
 * Input phase to react to: down, hold, up or any.
 */
namespace Makinom
{
	public enum InputHandling
	{
		Down = 0,
		Hold,
		Up,
		Any
	}
}
