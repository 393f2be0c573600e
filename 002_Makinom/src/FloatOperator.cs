/*
 * Eight float operators, numbered from Add at 0 to Set at 7.
 */
namespace Makinom
{
	public enum FloatOperator
	{
		Add = 0,
		Sub,
		Multiply,
		Divide,
		Modulo,
		PowerOf,
		Log,
		Set
	}
}
