/*
 * Anything that starts a schematic (machine components, global machines, machine stacks, nodes
 * that start machines, a waiting schematic) and is told when the started execution has ended.
 */
using UnityEngine;

namespace Makinom
{
	public interface IExecutionStarter
	{
		/// <summary>
		/// Whether the starter is still enabled (e.g. its component).
		/// </summary>
		bool Enabled
		{
			get;
		}

		/// <summary>
		/// The game object of the starter, or null if it has none.
		/// </summary>
		GameObject GameObject
		{
			get;
		}

		/// <summary>
		/// The started execution has ended; startingObject is the object that started it.
		/// </summary>
		void ExecutionEnded(GameObject startingObject);

		/// <summary>
		/// The starter must not destroy its game object when the execution ends (e.g. the execution
		/// goes on in a new scene).
		/// </summary>
		void DontDestroy();
	}
}
