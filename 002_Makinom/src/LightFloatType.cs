/*
 * Float properties of a light, numbered from BounceIntensity at 0 to SpotAngle at 9.
 */
using System;

namespace Makinom
{
	public enum LightFloatType
	{
		BounceIntensity = 0,
		CookieSize,
		Intensity,
		Range,
		ShadowBias,
		ShadowCustomResolution,
		ShadowNearPlane,
		ShadowNormalBias,
		ShadowStrength,
		SpotAngle
	}
}
