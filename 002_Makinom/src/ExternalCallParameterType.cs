/*
 * Value types an external call parameter can take.
 */
namespace Makinom
{
	public enum ExternalCallParameterType
	{
		String,
		Bool,
		Int,
		Float
	}
}
