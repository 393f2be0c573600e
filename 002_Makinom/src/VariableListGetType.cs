/*
 * How a list element is picked: by index, at random, or the last one.
 */
using System;

namespace Makinom
{
	public enum VariableListGetType
	{
		Index = 0,
		Random,
		Last
	}
}
