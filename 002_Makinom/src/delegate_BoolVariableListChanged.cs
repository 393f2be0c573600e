/*
 * Callback for a changed bool list entry, with key, index, value and insert flag.
 */
namespace Makinom
{
	public delegate void BoolVariableListChanged(string key,int index,bool value,bool insert);
}
