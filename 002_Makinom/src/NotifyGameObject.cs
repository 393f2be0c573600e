/*
 * Callback that receives a Unity GameObject.
 */
using UnityEngine;

namespace Makinom
{
	public delegate void NotifyGameObject(GameObject gameObject);
}
