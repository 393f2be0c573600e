/*
 * Number input style: Slider at 0 or HorizontalButtons at 1.
 */
namespace Makinom.UI
{
	public enum NumberInputType
	{
		Slider = 0,
		HorizontalButtons
	}
}
