/*
 * Portrait placement relative to its box: behind, within or in front.
 */
namespace Makinom
{
	public enum PortraitBoxPosition
	{
		Behind = 0,
		Within,
		InFront
	}
}
