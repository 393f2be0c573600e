/*
 * Base variable types, numbered from String at 0 to Vector3 at 4.
 */
using System;

namespace Makinom
{
	public enum VariableBaseType
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector3
	}
}
