/*
 * When a condition is checked automatically: never, on start or on enable.
 */
namespace Makinom
{
	public enum ConditionAutoCheckType
	{
		None,
		Start,
		Enable
	}
}
