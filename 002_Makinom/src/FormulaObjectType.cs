/*
 * Objects a formula can use; the members and their numbers are identical to GameObjectType.
 */
namespace Makinom
{
	public enum FormulaObjectType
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
