/*
 * Chooses whether child fading changes nothing, only alpha, or the full color.
 */
namespace Makinom
{
	public enum ChildColorFadeMode
	{
		None,
		Alpha,
		Color
	}
}
