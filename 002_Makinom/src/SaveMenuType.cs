/*
 * Save menu mode: save, load or save point.
 */
namespace Makinom
{
	public enum SaveMenuType
	{
		Save = 0,
		Load,
		SavePoint
	}
}
