/*
 * Callback shapes for Vector3 variable changes and Vector3 list changes, with an index and an
 * insert flag.
 */
using UnityEngine;

namespace Makinom
{
	public delegate void Vector3VariableChanged(string key, Vector3 value);
	public delegate void Vector3VariableListChanged(string key, int index, Vector3 value, bool insert);
}
