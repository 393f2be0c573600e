/*
 * The settings of placing a game object on the ground (the placing itself is not part of this
 * version): a downward raycast within the distance on the layer mask,
 * with the offset added to the hit point.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Scenes/Place On Ground")]
	public class PlaceOnGround : MonoBehaviour
	{
		public float distance = 100;

		public LayerMask layerMask = -1;

		public Vector3 offset = Vector3.zero;
	}
}
