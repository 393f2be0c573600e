/*
 * A pool of reusable lists, so that code collecting objects, variable handlers or selected data
 * for a moment doesn't allocate a new list each time. Get hands out a pooled list (or a new one
 * when the pool is empty); Add takes a list back, clears it and keeps it while the pool holds fewer
 * lists than its size (a size of 0 turns pooling off). A list whose capacity grew beyond the trim
 * threshold is trimmed before it is kept (-1: no trimming). The sizes come from ListPoolSettings.
 */
using System.Collections.Generic;

namespace Makinom
{
	public class ListPool<T>
	{
		private Stack<List<T>> pool = new Stack<List<T>>();

		// The maximum number of pooled lists.
		private int poolSize = 0;

		// Capacity above which a returned list is trimmed, -1 to never trim.
		private int trimExcessSize = -1;

		public ListPool(int poolSize, int trimExcessSize)
		{
			this.poolSize = poolSize;
			this.trimExcessSize = trimExcessSize;
		}

		/// <summary>
		/// Gets an empty list, from the pool if it has one.
		/// </summary>
		/// <returns>The list.</returns>
		public List<T> Get()
		{
			if (pool.Count > 0)
			{
				return pool.Pop();
			}
			return new List<T>();
		}

		/// <summary>
		/// Returns a list to the pool. The list is cleared; it must not be used by the caller
		/// afterwards. Null and lists already in the pool are ignored.
		/// </summary>
		/// <param name="list">The list.</param>
		public void Add(List<T> list)
		{
			if (list != null)
			{
				list.Clear();
				if (pool.Count < poolSize && !pool.Contains(list))
				{
					if (trimExcessSize >= 0 && list.Capacity > trimExcessSize)
					{
						list.TrimExcess();
					}
					pool.Push(list);
				}
			}
		}
	}
}
