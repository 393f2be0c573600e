/*
 * Variable check source: a variable, a set of conditions or a template.
 */
namespace Makinom
{
	public enum VariableCheckType
	{
		Variable = 0,
		Conditions,
		Template
	}
}
