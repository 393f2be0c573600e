/*
 * Icon sizing: original size, scaled by width, scaled by height, or scaled by both.
 */
using UnityEngine;

namespace Makinom
{
	public enum IconSizeType
	{
		OriginalSize = 0,
		WidthScale,
		HeightScale,
		WidthAndHeight
	}
}
