/*
 * Transform conversions: none, TransformPoint, TransformDirection, or their two Inverse forms.
 */
namespace Makinom
{
	public enum TransformChange
	{
		None = 0,
		TransformPoint,
		TransformDirection,
		InverseTransformPoint,
		InverseTransformDirection
	}
}
