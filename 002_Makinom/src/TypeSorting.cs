/*
 * Type sorting: none, by name or by ID.
 */
namespace Makinom
{
	public enum TypeSorting
	{
		None = 0,
		Name,
		ID
	}
}
