/*
 * Selection mode: None, Select or All.
 */
namespace Makinom
{
	public enum Selector
	{
		None = 0,
		Select,
		All
	}
}
