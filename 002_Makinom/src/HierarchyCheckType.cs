/*
 * Hierarchy direction to check: parent, child, or parent and child.
 */
namespace Makinom
{
	public enum HierarchyCheckType
	{
		Parent = 0,
		Child,
		ParentAndChild
	}
}
