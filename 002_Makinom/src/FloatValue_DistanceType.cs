using System;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Distance between 2 game objects.
	/// </summary>
	[EditorSettingInfo ("Distance", "The distance between 2 game objects.", listName = "Game Object/Distance")]
	public class FloatValue_DistanceType : FloatValue_BaseType
	{
		#region Settings
		/// <summary>
		/// Game object that the distance check starts from.
		/// </summary>
		[EditorInfo (titleLabel = "From Object")]
		public GameObjectSelection distanceFrom = new GameObjectSelection();
		
		/// <summary>
		/// Game object that the distance check ends at.
		/// </summary>
		[EditorInfo (titleLabel = "To Object")]
		public GameObjectSelection distanceTo = new GameObjectSelection();
		
		/// <summary>
		/// Ignore distance along these axes.
		/// </summary>
		[EditorHelp ("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.")]
		public AxisBool ignoreDistance = new AxisBool();
		
		/// <summary>
		/// Ignore the game objects' radius.
		/// </summary>
		[EditorHelp ("Ignore Radius", "The radius of the game objects will be ignored for the destination distance check.")]
		public bool ignoreRadius = false;
		#endregion
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			return VectorHelper.Distance(distanceFrom.GetObject(call), distanceTo.GetObject(call), ignoreDistance, ignoreRadius);
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return "Distance("+distanceFrom+", "+distanceTo+")";
		}
	}
}
