/*
 * Used object change: none, selected data or selected object.
 */
namespace Makinom
{
	public enum UsedObjectChange
	{
		None = 0,
		SelectedData,
		SelectedObject
	}
}
