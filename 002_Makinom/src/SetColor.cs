/*
 * Callback that receives a Unity Color.
 */
using UnityEngine;

namespace Makinom
{
	public delegate void SetColor(Color color);
}
