/*
 * Ways of smoothing a float value: None, Lerp or SmoothStep.
 */
namespace Makinom
{
	public enum FloatSmoothing
	{
		None = 0,
		Lerp,
		SmoothStep
	}
}
