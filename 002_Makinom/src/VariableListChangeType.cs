/*
 * Variable list change modes: add, insert, set, random or last.
 */
using System;

namespace Makinom
{
	public enum VariableListChangeType
	{
		Add = 0,
		Insert,
		Set,
		Random,
		Last
	}
}
