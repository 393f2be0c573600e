/*
 * Gyroscope reading to use: attitude, gravity, rotation rate, unbiased rotation rate or user
 * acceleration.
 */
namespace Makinom
{
	public enum GyroscopeInputType
	{
		Attitude = 0,
		Gravity,
		RotationRate,
		RotationRateUnbiased,
		UserAcceleration
	}
}
