/*
 * Whether a control setting belongs to the player, the camera or the game.
 */
namespace Makinom
{
	public enum ControlPlaceType
	{
		Player,
		Camera,
		Game
	}
}
