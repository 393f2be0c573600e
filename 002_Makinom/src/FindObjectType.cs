/*
 * Ways to find objects; the simple list leaves out the Filter option.
 */
namespace Makinom
{
	public enum FindObjectType
	{
		Name,
		Tag,
		Component,
		Filter
	}
	
	public enum FindObjectTypeSimple
	{
		Name,
		Tag,
		Component
	}
}
