/*
 * String comparisons: is equal, starts with, ends with or contains.
 */
namespace Makinom
{
	public enum StringValueCheck
	{
		IsEqual = 0,
		StartsWith,
		EndsWith,
		Contains
	}
}
