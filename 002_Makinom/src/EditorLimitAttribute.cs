/*
 * Limits the value of a number field in the editor: a minimum, a maximum or both, where a limit
 * can also be the value of another field (by name). isSlider draws a field limited on both sides
 * as a slider.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Editor value limits of a number field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class EditorLimitAttribute : EditorAttribute
	{
		public bool useMin = false;

		public float minValue = 0;

		public string minField = "";

		public bool useMax = false;

		public float maxValue = 0;

		public string maxField = "";

		public bool isSlider = false;


		/// <param name="minValue">The minimum value.</param>
		public EditorLimitAttribute(float minValue)
		{
			useMin = true;
			this.minValue = minValue;
		}

		/// <param name="limit">The limit.</param>
		/// <param name="isMax">The limit is the maximum, else the minimum.</param>
		public EditorLimitAttribute(float limit, bool isMax)
		{
			if (isMax)
			{
				useMax = true;
				maxValue = limit;
			}
			else
			{
				useMin = true;
				minValue = limit;
			}
		}

		public EditorLimitAttribute(float minValue, float maxValue)
		{
			useMin = true;
			this.minValue = minValue;
			useMax = true;
			this.maxValue = maxValue;
		}

		/// <param name="fieldName">The field whose value is the limit.</param>
		/// <param name="isMax">The limit is the maximum, else the minimum.</param>
		public EditorLimitAttribute(string fieldName, bool isMax)
		{
			if (isMax)
			{
				useMax = true;
				maxField = fieldName;
			}
			else
			{
				useMin = true;
				minField = fieldName;
			}
		}
	}
}
