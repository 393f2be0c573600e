/*
 * Choices for a box's height handling: none, automatic or scrolling.
 */
using UnityEngine;

namespace Makinom
{
	public enum BoxHeightAdjustment
	{
		None,
		Auto,
		Scroll
	}
}
