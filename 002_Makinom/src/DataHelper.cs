/*
 * Tells listeners that an entry was added to, removed from or moved in one of the project's data
 * lists (the list is named by its type, e.g. DataType.GameState). The editor listens to keep the
 * IDs that refer to list entries in step; at runtime nothing needs to listen.
 */
using System;

namespace Makinom
{
	public static class DataHelper
	{
		/// <summary>
		/// Raised with the list type after an entry was added at the end of the list.
		/// </summary>
		public static event Action<object> DataAdded;

		/// <summary>
		/// Raised with the list type and the index of the removed entry.
		/// </summary>
		public static event Action<object, int> DataRemoved;

		/// <summary>
		/// Raised with the list type, the direction (down = to the next index) and the entry's index
		/// before the move.
		/// </summary>
		public static event Action<object, bool, int> DataMoved;

		public static void Added(object type)
		{
			Action<object> handler = DataAdded;
			if (handler != null)
			{
				handler(type);
			}
		}

		public static void Removed(object type, int index)
		{
			Action<object, int> handler = DataRemoved;
			if (handler != null)
			{
				handler(type, index);
			}
		}

		public static void Moved(object type, bool down, int index)
		{
			Action<object, bool, int> handler = DataMoved;
			if (handler != null)
			{
				handler(type, down, index);
			}
		}
	}
}
