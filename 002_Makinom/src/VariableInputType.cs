/*
 * Variable input types: string, bool or float.
 */
using System;

namespace Makinom
{
	public enum VariableInputType
	{
		String = 0,
		Bool,
		Float
	}
}
