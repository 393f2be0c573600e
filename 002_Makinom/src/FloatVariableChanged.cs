/*
 * Callback shapes for float variable changes and float list changes, where the list form adds an
 * index and an insert flag, plus float setters and getters.
 */
namespace Makinom
{
	public delegate void FloatVariableChanged(string key, float value);
	public delegate void FloatVariableListChanged(string key, int index, float value, bool insert);

	public delegate void SetFloat(float value);

	public delegate float GetFloat();
}
