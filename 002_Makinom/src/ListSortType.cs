/*
 * List ordering: ascending, descending, reversed or random.
 */
using System;

namespace Makinom
{
	public enum ListSortType
	{
		Ascending = 0,
		Descending,
		Reverse,
		Random
	}
}
