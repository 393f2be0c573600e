/*
 * Selected data origin: local, global, object or object ID.
 */
using System;

namespace Makinom
{
	public enum SelectedDataOrigin
	{
		Local = 0,
		Global,
		Object,
		ObjectID
	}
}
