/*
 * Callback shapes for int variable changes and int list changes, with an index and an insert flag.
 */
namespace Makinom
{
	public delegate void IntVariableChanged(string key, int value);
	public delegate void IntVariableListChanged(string key, int index, int value, bool insert);
}
