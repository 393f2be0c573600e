/*
 * How the GUI, designed for the default screen size, is fitted to the real screen: stretched to
 * fill it (may distort), scaled by the larger side and cropped, scaled by the smaller side to fit,
 * or not scaled at all. The last three keep the aspect ratio and place the GUI by its anchor.
 */
namespace Makinom
{
	public enum GUIScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit,
		NoScale
	}
}
