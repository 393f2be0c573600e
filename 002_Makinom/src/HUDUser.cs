/*
 * User of a HUD: none, the player, selected data or found objects.
 */
namespace Makinom
{
	public enum HUDUser
	{
		None = 0,
		Player,
		SelectedData,
		FindObjects
	}
}
