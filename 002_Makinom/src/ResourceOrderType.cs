/*
 * Resource order: in sequence, in reversed sequence or random.
 */
using System;

namespace Makinom
{
	public enum ResourceOrderType
	{
		InSequence = 0,
		InReversedSequence,
		Random
	}
}
