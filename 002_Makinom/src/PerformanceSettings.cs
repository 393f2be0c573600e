/*
 * Holds four independent list pool configurations, each a ListPoolSettings whose CreatePool builds
 * a ListPool from its size and, only when trimming is enabled, its trim threshold (otherwise -1).
 * With the defaults, each pool holds up to 30 lists without trimming.
 */
using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Performance settings.
	/// </summary>
	public class PerformanceSettings : BaseData
	{
		#region Settings
		/// <summary>
		/// List pool settings for variable handler lists.
		/// </summary>
		[EditorInfo (titleLabel = "Pool Variable Handler Lists", 
					 label = "Lists of variable handlers are used nearly everytime variables are changed or checked.",
					 separator = true)]
		public ListPoolSettings variableHandlerLists = new ListPoolSettings();



		/// <summary>
		/// Pool settings for selected data handler lists, tuned separately from the other pools.
		/// </summary>
		[EditorInfo (titleLabel = "Pool Selected Data Handler Lists", 
					 label = "Lists of selected data handlers are used nearly everytime selected data is changed or checked.",
					 separator = true)]
		public ListPoolSettings selectedDataHandlerLists = new ListPoolSettings();



		/// <summary>
		/// Pool settings for game object lists.
		/// </summary>
		[EditorInfo (titleLabel = "Pool Game Object Lists", 
					 label = "Lists of game objects are used nearly everytime game objects selections are used (e.g. in schematic nodes involving game objects).",
					 separator = true)]
		public ListPoolSettings gameObjectLists = new ListPoolSettings();



		/// <summary>
		/// Pool settings for plain object lists.
		/// </summary>
		[EditorInfo (titleLabel = "Pool Object Lists", 
					 label = "Lists of objects are mostly used by selected data when adding multiple data to a key.",
					 separator = true)]
		public ListPoolSettings objectLists = new ListPoolSettings();
		#endregion
	}
}
