/*
 * Removal filter in which All is 0, so String through Vector3 are each one higher than in
 * VariableBaseType.
 */
using System;

namespace Makinom
{
	public enum VariableRemoveType
	{
		All = 0,
		String,
		Bool,
		Int,
		Float,
		Vector3
	}
}
