/*
 * Variable change source: a single variable or a template.
 */
namespace Makinom
{
	public enum VariableChangeType
	{
		Variable = 0,
		Template
	}
}
