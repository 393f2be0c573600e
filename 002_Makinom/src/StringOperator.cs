/*
 * String operations: set, append to front or back, replace, or replace all.
 */
namespace Makinom
{
	public enum StringOperator
	{
		Set = 0,
		AppendFront,
		AppendBack,
		Replace,
		ReplaceAll
	}
}
