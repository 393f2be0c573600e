/*
 * Whether matching items are included or excluded.
 */
namespace Makinom
{
	public enum InclusionType
	{
		Include = 0,
		Exclude
	}
}
