/*
 * Sort orders for content lists, by name, ID or type.
 */
namespace Makinom
{
	public enum ContentSorting
	{
		None,
		Name,
		ID,
		Type,
		TypeName,
		TypeID
	}
}
