/*
 * Callback for a list removal that carries the key, the change mode, the index and the removed
 * type.
 */
namespace Makinom
{
	public delegate void VariableListRemoved(string key, VariableListChangeType changeType, int index, VariableRemoveType type);
}
