/*
 * UI content source: the player, a found object or a game object.
 */
namespace Makinom
{
	public enum UIContentOrigin
	{
		Player = 0,
		FindObject,
		GameObject
	}
}
