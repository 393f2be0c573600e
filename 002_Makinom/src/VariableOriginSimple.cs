/*
 * VariableOrigin without Local, so Global is 0 here rather than 1.
 */
using System;

namespace Makinom
{
	public enum VariableOriginSimple
	{
		Global = 0,
		Object,
		ObjectID,
		SelectedData
	}
}
