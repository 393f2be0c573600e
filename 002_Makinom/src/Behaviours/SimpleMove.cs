/*
 * The settings of a move by the input axes (the moving itself is not part of this version):
 * the rotation axes to ignore, whether speed changes are smoothed and by how much, and how fast
 * the object turns to its direction of movement.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Controls/Simple Move")]
	public class SimpleMove : MonoBehaviour
	{
		public AxisBool ignoreRotation = new AxisBool();

		public bool smooth = true;

		public float speedSmoothing = 10;

		public float rotationDamping = 10;
	}
}
