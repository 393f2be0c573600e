/*
 * Base of the entries of list settings (GUI boxes, HUDs, pools, templates, ...). RealID is the
 * entry's index in its list, set by the list's SetRealIDs; it isn't stored in the data.
 */
using System;

namespace Makinom
{
	public abstract class BaseIndexData : BaseData
	{
		protected int realID = 0;

		public BaseIndexData()
		{
		}

		/// <summary>
		/// The index of this entry in its list.
		/// </summary>
		public int RealID
		{
			get { return this.realID; }
			set { this.realID = value; }
		}

		/// <summary>
		/// The name of this entry, as lists and popups show it.
		/// </summary>
		public virtual string Name
		{
			get { return ""; }
		}
	}
}
