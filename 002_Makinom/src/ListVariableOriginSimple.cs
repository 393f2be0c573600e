/*
 * ListVariableOrigin without its two local entries, so Global is 0 here rather than 1.
 */
using System;

namespace Makinom
{
	public enum ListVariableOriginSimple
	{
		Global = 0,
		Object,
		ObjectID,
		GlobalList,
		ObjectList,
		ObjectIDList,
		SelectedData,
		SelectedDataList
	}
}
