/*
 * Vector3 operators: add, subtract, set, cross, min, max, scale, project and reflect.
 */
namespace Makinom
{
	public enum Vector3Operator
	{
		Add = 0,
		Sub,
		Set,
		Cross,
		Min,
		Max,
		Scale,
		Project,
		Reflect
	}
}
