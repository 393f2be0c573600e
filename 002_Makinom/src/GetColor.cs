/*
 * Delegate that takes no arguments and returns a Unity Color.
 */
using UnityEngine;

namespace Makinom
{
	public delegate Color GetColor();
}
