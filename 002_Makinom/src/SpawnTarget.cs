/*
 * Spawn target: an object, a spawn point or a position.
 */
using System;

namespace Makinom
{
	public enum SpawnTarget
	{
		Object = 0,
		SpawnPoint,
		Position
	}
}
