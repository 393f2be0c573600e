/*
 * Value setting mode: Percent at 0 or Value at 1.
 */
namespace Makinom
{
	public enum ValueSetter
	{
		Percent = 0,
		Value
	}
}
