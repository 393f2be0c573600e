/*
 * Float fade settings of schematic nodes (e.g. Change Light Float): the time, the interpolation,
 * the end value and where the fade starts (the current value or a defined one), all resolved for
 * the running schematic. Create builds the FadeFloat that the node registers with Maki.Fade.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	public class SchematicFadeFloatSettings : BaseData
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.\nFlashing and blinking use half of the time to fade to the value and half of the time to fade back.", "")]
		public SchematicFloat time = new SchematicFloat(1.0f);

		[EditorHelp("Interpolation", "The interpolation used for fading.", "")]
		public EaseType interpolation = EaseType.Linear;

		[EditorHelp("Fade From Current", "The fade starts from the current value.\nIf disabled, the fade starts from the defined start value.", "")]
		[EditorInfo(separator = true)]
		public bool fromCurrent = true;

		[EditorHelp("Start Value", "The value the fade starts from.", "")]
		[EditorLayout("fromCurrent", false, endCheckGroup = true, autoInit = true)]
		public SchematicFloat startValue;

		[EditorHelp("End Value", "The value the fade ends with.", "")]
		public SchematicFloat endValue = new SchematicFloat();

		public SchematicFadeFloatSettings()
		{
		}

		/// <summary>
		/// A fade of the given type from the current (or the start) value to the end value; the
		/// setter writes each value and deltaTime gives the time steps.
		/// </summary>
		public FadeFloat Create(FadeType type, float current, SetFloat setter, GetFloat deltaTime, Schematic schematic)
		{
			float start = (fromCurrent || startValue == null) ? current : startValue.GetValue(schematic);
			return new FadeFloat(start, endValue.GetValue(schematic), setter, deltaTime, type, interpolation, time.GetValue(schematic));
		}
	}
}
