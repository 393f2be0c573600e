/*
 * Callback shapes for string variable changes and string list changes, with an index and an insert
 * flag.
 */
namespace Makinom
{
	public delegate void StringVariableChanged(string key, string value);
	public delegate void StringVariableListChanged(string key, int index, string value, bool insert);
}
