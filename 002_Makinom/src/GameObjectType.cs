/*
 * Game object source: user, target, player, selected data or object, grid root or grid cell.
 */
namespace Makinom
{
	public enum GameObjectType
	{
		User = 0,
		Target,
		Player,
		SelectedData,
		SelectedObject,
		GridRoot,
		GridCell
	}
}
