/*
 * Kinds of list change: add, remove, set or clear.
 */
namespace Makinom
{
	public enum ListChangeType
	{
		Add = 0,
		Remove,
		Set,
		Clear
	}
}
