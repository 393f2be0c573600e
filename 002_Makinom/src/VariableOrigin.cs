/*
 * Variable origin: local, global, object, object ID or selected data.
 */
using System;

namespace Makinom
{
	public enum VariableOrigin
	{
		Local = 0,
		Global,
		Object,
		ObjectID,
		SelectedData
	}
}
