/*
 * Ways of reporting gyroscope attitude: Real, Clamp01, HalfClamp or Normalized.
 */
namespace Makinom
{
	public enum GyroscopeAttitudeType
	{
		Real = 0,
		Clamp01,
		HalfClamp,
		Normalized
	}
}
