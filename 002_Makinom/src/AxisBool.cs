using System;

namespace Makinom
{
	/// <summary>
	/// Axis-based bool, e.g. defines bool for X, Y and Z axes.
	/// </summary>
	[Serializable]
	public class AxisBool : BaseData, ICustomVisualization
	{
		#region Values
		/// <summary>
		/// X axis.
		/// </summary>
		public bool x = false;
		
		/// <summary>
		/// Y axis.
		/// </summary>
		public bool y = false;
		
		/// <summary>
		/// Z axis.
		/// </summary>
		public bool z = false;
		#endregion
		
		
		/// <summary>
		/// New axis bool.
		/// </summary>
		public AxisBool ()
		{
			
		}
		
		
		/// <summary>
		/// New axis bool with same value.
		/// </summary>
		/// <param name="value">Same value for all axes.</param>
		public AxisBool (bool value)
		{
			x = value;
			y = value;
			z = value;
		}
		
		
		/// <summary>
		/// New axis bool.
		/// </summary>
		/// <param name="x">X axis.</param>
		/// <param name="y">Y axis.</param>
		/// <param name="z">Z axis.</param>
		public AxisBool (bool x, bool y, bool z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		
		//----------------------------------
		
		
		#region Properties
		/// <summary>
		/// No axis.
		/// </summary>
		public static AxisBool None
		{
			get
			{
				return new AxisBool();
			}
		}
		
		
		//----------------------------------
		
		
		/// <summary>
		/// Ignore Y axis.
		/// </summary>
		public static AxisBool IgnoreY
		{
			get
			{
				return new AxisBool(false, true, false);
			}
		}
		#endregion
	}
}
