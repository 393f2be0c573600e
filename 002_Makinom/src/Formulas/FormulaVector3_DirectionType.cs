/*
 * Maps the chosen Vector3Direction value to Unity's matching unit vector; the formula call is not
 * used.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 direction type.
	/// </summary>
	[EditorSettingInfo("Direction", "A direction (e.g. up).", "", listName = "Value/Direction")]
	public class FormulaVector3_DirectionType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Select the direction that will be used.
		/// </summary>
		[EditorHelp("Direction", "Select the direction that will be used:\n- Up: X=0, Y=1, Z=0.\n- Down: X=0, Y=-1, Z=0.\n- Forward: X=0, Y=0, Z=1.\n- Back: X=0, Y=0, Z=-1.\n- Right: X=1, Y=0, Z=0.\n- Left: X=-1, Y=0, Z=0.", "")]
		public Vector3Direction direction = Vector3Direction.Up;
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// Each branch returns a Unity constant of length 1 along one axis, e.g. Up gives (0,
			// 1, 0) and Left gives (-1, 0, 0).
			if (this.direction == Vector3Direction.Up)
			{
				return Vector3.up;
			}
			else if (Vector3Direction.Down == this.direction)
			{
				return Vector3.down;
			}
			else if (Vector3Direction.Forward == this.direction)
			{
				return Vector3.forward;
			}
			else if (Vector3Direction.Back == this.direction)
			{
				return Vector3.back;
			}
			else if (Vector3Direction.Right == this.direction)
			{
				return Vector3.right;
			}
			else if (Vector3Direction.Left == this.direction)
			{
				// Any enum value not matched by these six branches falls through to the final else
				// and yields Vector3.zero.
				return Vector3.left;
			}
			else return Vector3.zero;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Prints the enum name, e.g. Forward.
			return this.direction.ToString();
		}
		#endregion
	}
}
