using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// The settings used to interpolate changed line transitions in circle choices.
	/// </summary>
	public class ChoiceCircleInterpolation : BaseData
	{
		/// <summary>
		/// The fade (if available).
		/// </summary>
		private Function fade;
		

		/// <summary>
		/// The time in seconds the interpolation takes.
		/// </summary>
		[EditorHelp("Fade Time (s)", "The time in seconds used to fade to the new circle position.")]
		public float time = 0.3f;
		
		/// <summary>
		/// The used interpolation type.
		/// </summary>
		[EditorHelp("Interpolation", "The interpolation used to fade the circle positions.")]
		public EaseType interpolation = EaseType.Linear;

		/// <summary>
		/// Determines whether the GUI box blocks input while the transition takes place.
		/// </summary>
		[EditorHelp("Block Input", "The choice rotation fade will block input to the GUI box while rotating.")]
		public bool block = false;


		/// <summary>
		/// The time in seconds currently passed in this interpolation.
		/// </summary>
		private float time2 = 0.0f;
		/// <summary>
		/// The current position offset.
		/// </summary>
		private float offset = 0.0f;

		/// <summary>
		/// The start position offset.
		/// </summary>
		private float start = 0.0f;
		/// <summary>
		/// The interpolation distance.
		/// </summary>
		private float distance = 0.0f;
		

		/// <summary>
		/// Gets the current position offset.
		/// </summary>
		public float Offset
		{
			get
			{
				return offset;
			}
		}


		/// <summary>
		/// Starts the interpolation.
		/// </summary>
		/// <param name="start">The default position offset.</param>
		/// <param name="distance">The interpolation distance.</param>
		public void Start(float start, float distance)
		{
			time2 = 0.0f;
			offset = start;
			this.start = start;
			this.distance = distance;
		
			if(fade == null)
			{
				fade = Interpolate.Ease(interpolation);
			}
		}

		/// <summary>
		/// Calculates the interpolation.
		/// </summary>
		/// <returns>True when the interpolation is finished, false otherwise.</returns>
		public bool Tick()
		{
			if(fade != null)
			{
				time2 += Maki.Core.GUIDeltaTime;
		
				offset = Interpolate.Ease(fade, start, distance, time2, time);
				return time2 >= time;
			}
			else
			{
				return true;
			}
		}
	}
}
