/*
 * The first seven ParameterType members, String through Quaternion, with the same numbers as
 * there.
 */
using System;

namespace Makinom
{
	public enum ParameterTypeSimple
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector2,
		Vector3,
		Quaternion
	}
}
