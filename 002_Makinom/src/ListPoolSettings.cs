using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// List pool settings used with the performance settings.
	/// </summary>
	public class ListPoolSettings : BaseData
	{
		/// <summary>
		/// Size of the list pool.
		/// </summary>
		[EditorHelp ("List Pool Size", "Define the maximum number of lists that can be pooled.\n" +
					 "Set to 0 to disable pooling.")]
		[EditorLimit (0, false)]
		public int poolSize = 30;
		
		/// <summary>
		/// Trim excessive pooled lists if true.
		/// </summary>
		[EditorHelp ("Trim Excess", "Sets the capacity of pooled lists if they exceed a defined number.\n" +
					 "It's recomended to only use this option if you have issues with too much memory being allocated.")]
		[EditorLayout ("poolSize", 0, elseCheckGroup = true)]
		public bool trimExcess = false;
		
		/// <summary>
		/// Capacity size where pooled lists will be trimmed.
		/// </summary>
		[EditorHelp ("Trim Capacity Threshold", "Define the capacity that will cause using 'Trim Excess'.\n" +
					 "It's recommended to use a high capacity threshold, since doing this on every pooled list will result in performance losses.")]
		[EditorLayout ("trimExcess", true, endCheckGroup = true, endGroups = 2)]
		[EditorLimit (1, false)]
		public int trimExcessSize = 250;
		
		
		//----------------------------------
		
		
		/// <summary>
		/// Creates a new list pool.
		/// </summary>
		/// <returns>The list pool.</returns>
		public ListPool<T> CreatePool<T> ()
		{
			return new ListPool<T>(poolSize, trimExcess ? trimExcessSize : -1);
		}
	}
}
