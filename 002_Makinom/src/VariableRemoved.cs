namespace Makinom
{
	/// <summary>
	/// Callback for a variable removal that carries the key and the removed type.
	/// </summary>
	public delegate void VariableRemoved(string key, VariableRemoveType type);
}
