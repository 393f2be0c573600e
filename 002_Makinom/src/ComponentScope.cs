/*
 * Option lists for where to look up components: the object, children, parents or root.
 */
namespace Makinom
{
	public enum ComponentScope
	{
		Single,
		InChildren,
		InParent,
		FromRoot,
		All,
		AllInChildren,
		AllInParent,
		AllFromRoot
	}
	
	public enum ComponentScopeSingle
	{
		InObject,
		InChildren,
		InParent,
		FromRoot
	}
}
