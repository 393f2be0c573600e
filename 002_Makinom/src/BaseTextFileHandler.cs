/*
 * Base of the kinds of storage for named texts (a swappable settings class, named by
 * TextFileSettings' type), used by the Store Variables and Load Variables nodes.
 */
using UnityEngine;

namespace Makinom
{
	public abstract class BaseTextFileHandler : BaseTypeData
	{
		public BaseTextFileHandler()
		{
		}

		/// <summary>
		/// Stores the text under the name.
		/// </summary>
		public abstract void SaveFile(string name, string data);

		/// <summary>
		/// The text stored under the name, or an empty string if there is none.
		/// </summary>
		public abstract string LoadFile(string name);
	}
}
