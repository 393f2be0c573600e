/*
 * SelectedDataOrigin without Local, so Global is 0 here rather than 1.
 */
using System;

namespace Makinom
{
	public enum SelectedDataOriginSimple
	{
		Global = 0,
		Object,
		ObjectID
	}
}
