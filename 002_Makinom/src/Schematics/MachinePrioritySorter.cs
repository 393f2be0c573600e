/*
 * Sorts priority machines descending by their priority, so the machine with the highest priority
 * number is ticked first. Machines of equal priority keep no particular order.
 */
using System.Collections.Generic;

namespace Makinom
{
	public class MachinePrioritySorter : IComparer<CoreSchematic>
	{
		public MachinePrioritySorter()
		{
		}

		public int Compare(CoreSchematic x, CoreSchematic y)
		{
			if (x == null)
			{
				return y == null ? 0 : 1;
			}
			else if (y == null)
			{
				return -1;
			}
			return y.Priority.CompareTo(x.Priority);
		}
	}
}
