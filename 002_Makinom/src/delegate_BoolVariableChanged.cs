/*
 * Callback type receiving a bool variable's key and its new value.
 */
namespace Makinom
{
	public delegate void BoolVariableChanged(string key,bool value);
}
