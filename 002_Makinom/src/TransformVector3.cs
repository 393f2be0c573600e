using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// A class that holds settings for retreiving vector3 values from a transform component.
	/// </summary>
	[System.Serializable]
	public class TransformVector3 : BaseData
	{
		[EditorHelp("Value Origin","Select the origin of the Vector3 value:\n- Position: The position of the game object.\n- Rotation: The rotation (euler angles) of the game object.\n- Scale: The scale (local scale) of the game object.\n- Up: The up direction of the game object in world space.\n- Down: The down direction of the game object in world space.\n- Forward: The forward direction of the game object in world space.\n- Back: The back direction of the game object in world space.\n- Right: The right direction of the game object in world space.\n- Left: The left direction of the game object in world space.\n- Velocity: The velocity of a 'Rigidbody' or 'Rigidbody2D' component attached to the game object.\n- Local Position: The local position of the transform.\n- Local Rotation: The local rotation (euler angles) of the transform.","")]
		public TransformVectorOrigin valueOrigin = TransformVectorOrigin.Position;

		[EditorHelp("Use Change","Use the change since the last frame.","")]
		[EditorLayout(new string[]{"valueOrigin","valueOrigin","valueOrigin","valueOrigin","valueOrigin"},new object[]{TransformVectorOrigin.Position,TransformVectorOrigin.Rotation,TransformVectorOrigin.Scale,TransformVectorOrigin.LocalPosition,TransformVectorOrigin.LocalRotation},needed = Needed.One,setDefault = true, defaultValue = false)]
		public bool useChange = false;
		[EditorHelp("Use Average","Use the average position, rotation, scale or direction when multiple objects are used.","")]
		[EditorLayout(endCheckGroup = true,setDefault = true, defaultValue = false)]
		public bool useAverage = false;

		[EditorHelp("Modify","Select how the value will be modified:\n- None: No change.\n- Transform Point: Transforms the value as a position from local to world space.\n- Transform Direction: Transforms the value as a direction from local to world space.\n- Inverse Transform Point: Transforms the value as a position from world to local space.\n- Inverse Transform Direction: Transforms the value as a direction from world to local space.","")]
		public TransformChange transformChange = TransformChange.None;

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.TransformVector3"/> class.
		/// </summary>
		public TransformVector3()
		{
		}

		/// <summary>
		/// Gets the vector3 value from a specified game object, based on the set values of this object.
		/// </summary>
		/// <param name="gameObject">Game object to use.</param>
		/// <returns>Found vector3 value.</returns>
		public Vector3 GetValue(GameObject gameObject)
		{
			return TransformHelper.GetTransformValue(gameObject,valueOrigin,useChange,transformChange);
		}
		/// <summary>
		/// Gets the vector3 value from a specified list of game objects, based on the set values of this object.
		/// </summary>
		/// <param name="list">List of game objects to use.</param>
		/// <returns>Found vector3 value.</returns>
		public Vector3 GetValue(List<GameObject> list)
		{ 
			if (useAverage == true && list.Count > 0)
			{
				return TransformHelper.GetTransformValueAverage(list,valueOrigin,useChange,transformChange);
			}
			else
			{
				for (int lgo = 0; lgo < list.Count; lgo++)
				{
					if (list[lgo] != null)
					{
						return TransformHelper.GetTransformValue(list[lgo],valueOrigin,useChange,transformChange);
					}
				}
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Gets the axis value of the result vector3 from a specified game object.
		/// </summary>
		/// <returns>The Found axis value</returns>
		/// <param name="gameObject">Game object to use.</param>
		/// <param name="axis">Axis to use.</param>
		public float GetAxisValue(GameObject gameObject, AxisType axis)
		{
			if (axis == AxisType.X)
			{
				return GetValue(gameObject).x;
			}
			else if (AxisType.Y == axis)
			{
				return GetValue(gameObject).y;
			}
			else if (AxisType.Z == axis)
			{
				return GetValue(gameObject).z;
			}
			return 0;
		}
		/// <summary>
		/// Gets the axis value of the result vector3 from a specified list of game objects.
		/// </summary>
		/// <returns>The Found axis value</returns>
		/// <param name="list">List of game objects to use.</param>
		/// <param name="axis">Axis to use.</param>
		public float GetAxisValue(List<GameObject> list, AxisType axis)
		{
			if (axis == AxisType.X)
			{
				return GetValue(list).x;
			}
			else if (AxisType.Y == axis)
			{
				return GetValue(list).y;
			}
			else if (AxisType.Z == axis)
			{
				return GetValue(list).z;
			}
			return 0;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return valueOrigin.ToString();
		}
	}
}
