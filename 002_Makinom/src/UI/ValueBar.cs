/*
 * The look of a value bar: the filling direction and the bar images. Create turns a value, a
 * displayed value and the bar's minimum and maximum into image labels, from back to front: the
 * optional background over the whole bar, the filled part up to the lower of value and displayed
 * value, the change part between the two (an increase when the displayed value is higher, a
 * decrease when it is lower) and the optional foreground over the whole bar. The bar's color can be
 * interpolated from an empty color to its own color by the filled percentage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public class ValueBar : BaseData
	{
		[EditorHelp("Filling", "Select how the bar will be filled:\n- Left To Right: Filled from the left side.\n- Right To Left: Filled from the right side.\n- Top To Bottom: Filled from the top.\n- Bottom To Top: Filled from the bottom.", "")]
		public HUDBarFilling filling = HUDBarFilling.LeftToRight;

		[EditorHelp("Use Background", "An image is displayed behind the whole bar.", "")]
		[EditorInfo(separator = true, titleLabel = "Background")]
		public bool useBackground = false;

		[EditorLayout("useBackground", true, endCheckGroup = true, autoInit = true)]
		public BarImage background;

		[EditorInfo(separator = true, titleLabel = "Bar")]
		public BarImage bar = new BarImage();

		[EditorHelp("Interpolate Color", "The bar's color is interpolated between the empty color (0 %) and the bar's color (100 %).\nOnly used if the bar uses a color.", "")]
		public bool interpolateColor = false;

		[EditorHelp("Empty Color", "The color of the bar at 0 %.", "")]
		[EditorLayout("interpolateColor", true, endCheckGroup = true)]
		public Color emptyColor = Color.red;

		[EditorHelp("Use Increase Bar", "The part between the value and a higher displayed value is displayed with its own image.\nIf disabled, the bar image is used.", "")]
		[EditorInfo(separator = true, titleLabel = "Value Changes")]
		public bool useIncrease = false;

		[EditorLayout("useIncrease", true, endCheckGroup = true, autoInit = true)]
		public BarImage increase;

		[EditorHelp("Use Decrease Bar", "The part between a lower displayed value and the value is displayed with its own image.\nIf disabled, the part isn't displayed.", "")]
		public bool useDecrease = false;

		[EditorLayout("useDecrease", true, endCheckGroup = true, autoInit = true)]
		public BarImage decrease;

		[EditorHelp("Use Foreground", "An image is displayed in front of the whole bar.", "")]
		[EditorInfo(separator = true, titleLabel = "Foreground")]
		public bool useForeground = false;

		[EditorLayout("useForeground", true, endCheckGroup = true, autoInit = true)]
		public BarImage foreground;

		public ValueBar()
		{
		}

		/// <summary>
		/// Adds the bar's labels to the list (created if null). Values are clamped to the minimum
		/// and maximum; a maximum not above the minimum gives an empty bar.
		/// </summary>
		public void Create(ref List<BaseLabel> label, Rect bounds, DataCall call, float value, float displayValue, float minimum, float maximum)
		{
			if(label == null)
			{
				label = new List<BaseLabel>();
			}

			float percent = GetPercent(value, minimum, maximum);
			float displayPercent = GetPercent(displayValue, minimum, maximum);

			if(useBackground && background != null)
			{
				Add(label, background.Create(bounds, filling, 0, 1, false, Color.white, 1));
			}

			float filled = Mathf.Min(percent, displayPercent);
			if(filled > 0)
			{
				Add(label, bar.Create(bounds, filling, 0, filled, interpolateColor, emptyColor, percent));
			}

			if(displayPercent > percent)
			{
				BarImage changeImage = useIncrease && increase != null ? increase : bar;
				Add(label, changeImage.Create(bounds, filling, percent, displayPercent, false, Color.white, 1));
			}
			else if(displayPercent < percent && useDecrease && decrease != null)
			{
				Add(label, decrease.Create(bounds, filling, displayPercent, percent, false, Color.white, 1));
			}

			if(useForeground && foreground != null)
			{
				Add(label, foreground.Create(bounds, filling, 0, 1, false, Color.white, 1));
			}
		}

		/// <summary>
		/// Makes sure every bar image that is used exists (editor check).
		/// </summary>
		public void CheckImages()
		{
			if(bar == null)
			{
				bar = new BarImage();
			}
			if(useBackground && background == null)
			{
				background = new BarImage();
			}
			if(useIncrease && increase == null)
			{
				increase = new BarImage();
			}
			if(useDecrease && decrease == null)
			{
				decrease = new BarImage();
			}
			if(useForeground && foreground == null)
			{
				foreground = new BarImage();
			}
		}

		private static float GetPercent(float value, float minimum, float maximum)
		{
			if(maximum <= minimum)
			{
				return 0;
			}
			return Mathf.Clamp01((value - minimum) / (maximum - minimum));
		}

		private static void Add(List<BaseLabel> label, ImageLabel image)
		{
			if(image != null)
			{
				label.Add(image);
			}
		}
	}
}
