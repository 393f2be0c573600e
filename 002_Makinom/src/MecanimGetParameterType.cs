/*
 * MecanimParameterType without Trigger, so Bool, Int and Float keep the same numbers.
 */
namespace Makinom
{
	public enum MecanimGetParameterType
	{
		Bool = 0,
		Int,
		Float
	}
}
