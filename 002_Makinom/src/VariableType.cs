/*
 * VariableBaseType plus AxisVector3; the five shared members keep the same numbers.
 */
using System;

namespace Makinom
{
	public enum VariableType
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector3,
		AxisVector3
	}
}
