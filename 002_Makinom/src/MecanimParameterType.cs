/*
 * Mecanim parameter types: Bool, Int, Float and Trigger.
 */
namespace Makinom
{
	public enum MecanimParameterType
	{
		Bool = 0,
		Int,
		Float,
		Trigger
	}
}
