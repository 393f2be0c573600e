/*
 * Movement contract: MoveTo takes a target position and speed and returns a bool, and Stop ends
 * movement.
 */
using UnityEngine;

namespace Makinom
{
	public interface IMoveComponent
	{
		bool MoveTo(Vector3 position, float speed);
		void Stop();
	}
}
