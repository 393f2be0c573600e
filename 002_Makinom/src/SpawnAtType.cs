/*
 * Spawn placement among targets: first, all, center or random.
 */
using System;

namespace Makinom
{
	public enum SpawnAtType
	{
		First = 0,
		All,
		Center,
		Random
	}
}
