/*
 * Ten list variable origins, from Local to SelectedData, where each origin also has a List form.
 */
using System;

namespace Makinom
{
	public enum ListVariableOrigin
	{
		Local = 0,
		Global,
		Object,
		ObjectID,
		LocalList,
		GlobalList,
		ObjectList,
		ObjectIDList,
		SelectedData,
		SelectedDataList
	}
}
