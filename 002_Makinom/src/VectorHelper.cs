/*
 * Static vector helpers used across Makinom. They pick axis components, measure distances that can
 * ignore axes or subtract object radii, and find the angle and orientation of one transform
 * relative to another. They also convert between world, screen, GUI and terrain spaces, average
 * touches, clamp and wrap components, and apply a chosen vector operator in place. The
 * camera-based helpers use Maki.Game.Camera and return zero, false or the full screen size when no
 * camera is set. The ref methods change the caller's vector directly; the rest return new values.
 */
using UnityEngine;

namespace Makinom
{
	public static class VectorHelper
	{
		public static float GetAxisValue( Vector3 value, AxisType type )
		{
			// Any AxisType other than X, Y or Z falls through to 0.
			if( type == AxisType.X )
				return value.x;
			else if( AxisType.Y == type )
				return value.y;
			else if( AxisType.Z == type )
				return value.z;

			return 0;
		}

		public static float GetAxis2Value( Vector2 value, Axis2Type type )
		{
			if( type == Axis2Type.X )
				return value.x;
			else if( Axis2Type.Y == type )
				return value.y;

			return 0;
		}

		public static Vector3 GetDirection( Vector3 origin, Vector3 target )
		{
			// The result is not normalized, so its length is the distance from origin to target.
			return target - origin;
		}

		/// <summary>
		/// The position an object at position moving with velocity (per second) reaches after time
		/// seconds.
		/// </summary>
		public static Vector3 PredictPosition( Vector3 position, Vector3 velocity, float time )
		{
			// Example: position (0,0,0), velocity (2,0,0) and time 1.5 give (3,0,0).
			return position + velocity * time;
		}

		/// <summary>
		/// Convert a point from screen space to GUI-space
		/// </summary>
		public static Vector3 ScreenToGUI( Vector3 point )
		{
			// Screen y counts up from the bottom while GUI y counts down from the top, so y is
			// flipped before the UI matrix's RevertMatrix is applied.
			point.y = Screen.height - point.y;
			point = MakiCore.Instance.UIMatrix.RevertMatrix.MultiplyPoint3x4( point );
			return point;
		}

		/// <summary>
		/// Rotate a point around a given vector and angle
		/// </summary>
		public static Vector3 RotateAround( Vector3 point, Vector3 pivot, Quaternion angle )
		{
			// Moves the point into pivot-relative space, rotates it and moves it back; rotating
			// (1,0,0) about the origin by 90 degrees around y gives (0,0,-1).
			return angle * ( point - pivot ) + pivot;
		}

		/// <summary>
		/// Use transform change
		/// </summary>
		public static Vector3 UseTransformChange( Vector3 value, TransformChange change, GameObject gameObject )
		{
			// A null object, or a change type other than the four listed, returns value unchanged.
			if( null != gameObject )
			{
				if( TransformChange.TransformPoint == change )
				{
					return gameObject.transform.TransformPoint( value );
				}
				else if( TransformChange.TransformDirection == change )
				{
					return gameObject.transform.TransformDirection( value );
				}
				else if( TransformChange.InverseTransformPoint == change )
				{
					return gameObject.transform.InverseTransformPoint( value );
				}
				else if( TransformChange.InverseTransformDirection == change )
				{
					return gameObject.transform.InverseTransformDirection( value );
				}
			}

			return value;
		}

		/// <summary>
		/// Returns the center of the ScreenSpace
		/// </summary>
		public static Vector3 GetScreenCenter()
		{
			Vector3 center = Vector3.zero;

			Camera cam = Maki.Game.Camera;
			if( null != cam )
			{
				// pixelWidth, pixelHeight and the Screen sizes are ints, so halving them is
				// integer division: a width of 1921 gives 960.
				center = new Vector3( cam.pixelWidth / 2, cam.pixelHeight / 2, 0 );
			}
			else
			{
				center = new Vector3( Screen.width / 2, Screen.height / 2, 0 );
			}

			return center;
		}

		/// <summary>
		/// Returns touchPosition
		/// </summary>
		public static Vector3 GetTouchPosition( int touchCount )
		{
			Vector3 result = Vector3.zero;

			// touchCount must not exceed Input.touches.Length, and zero or less returns (0,0,0).
			// Two touches at (100,200) and (300,400) average to (200,300).
			if( touchCount > 0 )
			{
				for( int i = 0; i < touchCount; i++ )
				{
					result.x += Input.touches[i].position.x;
					result.y += Input.touches[i].position.y;
				}
				result /= touchCount;
			}

			return result;
		}

		/// <summary>
		/// Returns touchMove
		/// </summary>
		public static Vector3 GetTouchMove( int touchCount )
		{
			Vector3 result = Vector3.zero;

			// Averages the per-frame deltaPosition of the first touchCount touches in the same
			// way; z stays 0.
			if( touchCount > 0 )
			{
				for( int i = 0; i < touchCount; i++ )
				{
					result.x += Input.touches[i].deltaPosition.x;
					result.y += Input.touches[i].deltaPosition.y;
				}
				result /= touchCount;
			}

			return result;
		}

		/// <summary>
		/// World to screen position using camera
		/// </summary>
		public static Vector3 WorldToScreenPosition( Vector3 worldPosition, bool fullScreen )
		{
			if( null != Maki.Game.Camera )
			{
				Vector3 screenPoint = Maki.Game.Camera.WorldToScreenPoint( worldPosition );
				// The y axis is flipped to a top-left origin as in ScreenToGUI, and fullScreen
				// picks the full-screen revert matrix instead of the UI one.
				screenPoint.y = Screen.height - screenPoint.y;

				if( fullScreen )
				{
					return MakiCore.Instance.FullScreenRevertMatrix.MultiplyPoint3x4( screenPoint );
				}
				else
				{
					return MakiCore.Instance.UIMatrix.RevertMatrix.MultiplyPoint3x4( screenPoint );
				}
			}
			else
			{
				return Vector3.zero;
			}
		}

		/// <summary>
		/// Returns true if the point is visible from the current camera
		/// </summary>
		public static bool IsVisible( Vector3 worldPosition )
		{
			if( null != Maki.Game.Camera )
			{
				Vector3 position = Maki.Game.Camera.WorldToViewportPoint( worldPosition );
				// Allows a margin of 0.1 viewport units beyond each edge, and requiring z at or
				// above 0 keeps only points in front of the camera.
				return		position.x >= -0.1f
						&&	position.x <= 1.1f
						&&	position.y >= -0.1f
						&&	position.y <= 1.1f
						&&	position.z >= 0;
			}
			else
				return false;
		}

		/// <summary>
		/// Limits the vector3 value to the min/max values
		/// </summary>
		public static void LimitVector3( ref Vector3 v, float min, float max )
		{
			// Clamps each component to [min, max] on its own.
			if( v.x < min )
				v.x = min;
			else if( v.x > max )
				v.x = max;

			if( v.y < min )
				v.y = min;
			else if( v.y > max )
				v.y = max;

			if( v.z < min )
				v.z = min;
			else if( v.z > max )
				v.z = max;
		}

		/// <summary>
		/// Secures the rotation vector so that its always 0 - 360 degree
		/// </summary>
		public static void SecureRotationVector( ref Vector3 v )
		{
			// Each component wraps at most once: -30 becomes 330 and 400 becomes 40, while exactly
			// 0 and 360 stay as they are.
			if( v.x < 0 )
			{
				v.x += 360.0f;
			}
			else if( v.x > 360.0f )
			{
				v.x -= 360.0f;
			}

			if( v.y < 0 )
			{
				v.y += 360.0f;
			}
			else if( v.y > 360.0f )
			{
				v.y -= 360.0f;
			}

			if( v.z < 0 )
			{
				v.z += 360.0f;
			}
			else if( v.z > 360.0f )
			{
				v.z -= 360.0f;
			}
		}

		/// <summary>
		/// Secures the vector so that the min max is respected (change changes the value)
		/// </summary>
		public static void SecureVector( ref Vector3 v, float min, float max, float change )
		{
			// Steps each component by change until it is back in range, so change must be positive
			// or a component outside the range never returns. With min 0, max 360 and change 360,
			// -730 becomes -370, then -10, then 350.
			while( v.x < min )
			{
				v.x += change;
			}
			while( v.x > max )
			{
				v.x -= change;
			}

			while( v.y < min )
			{
				v.y += change;
			}
			while( v.y > max )
			{
				v.y -= change;
			}

			while( v.z < min )
			{
				v.z += change;
			}
			while( v.z > max )
			{
				v.z -= change;
			}
		}

		public static void ToAngle( ref Vector3 value )
		{
			// Removes whole turns: 730 loses (int)(730/360) = 2 turns and becomes 10. A value from
			// 0 up to and including 360 is left alone.
			if( value.x < 0 )
			{
				value.x += (int)( -value.x / 360.0f ) * 360;
			}
			else if( value.x > 360 )
			{
				value.x -= (int)( value.x / 360.0f ) * 360;
			}

			if( value.y < 0 )
			{
				value.y += (int)( -value.y / 360.0f ) * 360;
			}
			else if( value.y > 360 )
			{
				value.y -= (int)( value.y / 360.0f ) * 360;
			}

			if( value.z < 0 )
			{
				value.z += (int)( -value.z / 360.0f ) * 360;
			}
			else if( value.z > 360 )
			{
				value.z -= (int)( value.z / 360.0f ) * 360;
			}
		}

		/// <summary>
		/// Returns true if value is within min max values
		/// [min, max] = min <= value <= max
		/// </summary>
		public static bool IsWithin( Vector3 value, Vector3 min, Vector3 max )
		{
			// Both bounds are inclusive on every axis, and min must be no greater than max in each
			// component for any value to pass.
			return		min.x <= value.x
					&&	value.x <= max.x
					&&	min.y <= value.y
					&&	value.y <= max.y
					&&	min.z <= value.z
					&&	value.z <= max.z;
		}

		/// <summary>
		/// Returns the distance between target and user
		/// ignoreDistance allows you to ignore specific axis
		/// </summary>
		public static float Distance( Vector3 user, Vector3 target, AxisBool ignoreDistance )
		{
			// Copying target's component into user zeroes the difference on that axis: user
			// (3,5,0) and target (0,1,4) with y ignored give a distance of 5.
			if( ignoreDistance.x )
			{
				user.x = target.x;
			}
			if( ignoreDistance.y )
			{
				user.y = target.y;
			}
			if( ignoreDistance.z )
			{
				user.z = target.z;
			}

			return Vector3.Distance( user, target );
		}

		/// <summary>
		/// Returns the distance between target and user
		/// ignoreDistance allows you to ignore specific axis
		/// </summary>
		public static float Distance( GameObject user, Vector3 target, AxisBool ignoreDistance, bool ignoreRadius )
		{
			if( null != user )
			{
				if( ignoreRadius )
				{
					return Distance( user.transform.position, target, ignoreDistance );
				}
				else
				{
					// The user's radius is subtracted, so the result can go negative when the
					// target lies inside that radius.
					return Distance( user.transform.position, target, ignoreDistance ) - TransformHelper.GetRadius( user );
				}
			}
			else
			{
				// A missing user yields positive infinity, so any maximum-distance check fails.
				return float.PositiveInfinity;
			}
		}

		/// <summary>
		/// Returns the distance between target and user
		/// ignoreDistance allows you to ignore specific axis
		/// </summary>
		public static float Distance( GameObject user, GameObject target, AxisBool ignoreDistance, bool ignoreRadius )
		{
			if(		( null != user )
				&&	( null != target )
				)
			{
				if( ignoreRadius )
				{
					return Distance( user.transform.position, target.transform.position, ignoreDistance );
				}
				else
				{
					// Both radii are subtracted, giving the gap between the two objects' radii
					// rather than between their centres.
					return Distance( user.transform.position, target.transform.position, ignoreDistance )
							- TransformHelper.GetRadius( user ) - TransformHelper.GetRadius( target );
				}
			}
			else
			{
				return float.PositiveInfinity;
			}
			
		}

		public static float HorizontalAngle( Transform origin, Vector3 position, HorizontalPlaneType planeType )
		{
			// With the target position in origin's local space, Atan2(x, z) gives the signed angle
			// from origin's forward axis. It is 0 straight ahead, 90 to the right and ±180 behind,
			// and local (1,0,1) gives 45. The XY plane uses local y as forward instead of z.
			Vector3 directionToTarget = origin.InverseTransformPoint( position );
			if( HorizontalPlaneType.XY == planeType )
			{
				return Mathf.Atan2( directionToTarget.x, directionToTarget.y ) * Mathf.Rad2Deg;
			}
			else
			{
				return Mathf.Atan2( directionToTarget.x, directionToTarget.z ) * Mathf.Rad2Deg;
			}
		}

		public static float HorizontalAngle( Transform origin, Transform target, HorizontalPlaneType planeType )
		{
			Vector3 directionToTarget = origin.InverseTransformPoint( target.position );
			if( HorizontalPlaneType.XY == planeType )
			{
				return Mathf.Atan2( directionToTarget.x, directionToTarget.y ) * Mathf.Rad2Deg;
			}
			else
			{
				return Mathf.Atan2( directionToTarget.x, directionToTarget.z ) * Mathf.Rad2Deg;
			}
		}

		public static float HorizontalDirectionAngle( Transform origin, Transform target, HorizontalPlaneType planeType )
		{
			// Uses the target's forward direction rather than its position, so this measures how
			// far the target faces away from origin's facing.
			Vector3 targetDirection = origin.InverseTransformDirection( target.forward );
			if( HorizontalPlaneType.XY == planeType )
			{
				return Mathf.Atan2( targetDirection.x, targetDirection.y ) * Mathf.Rad2Deg;
			}
			else
			{
				return Mathf.Atan2( targetDirection.x, targetDirection.z ) * Mathf.Rad2Deg;
			}
		}

		/// <summary>
		/// Returns the Orientation of 'other' relative to 'transform'
		/// </summary>
		public static Orientation GetOrientation( Transform transform, Transform other, HorizontalPlaneType planeType )
		{
			float angle = HorizontalAngle( transform, other, planeType );

			// The ranges overlap at their edges and the first match wins: exactly 45 is Front, 135
			// is Right and -135 is Left.
			if( angle >= -45 && angle <= 45 )
				return Orientation.Front;
			else if( angle >= 45 && angle <= 135 )
				return Orientation.Right;
			else if( angle >= -135 && angle <= -45 )
				return Orientation.Left;
			else if( ( angle >= 135 && angle <= 180 )
					||	( angle >= -180 && angle <= -135 )
					)
				return Orientation.Back;

			return Orientation.None;
		}

		/// <summary>
		/// Returns the position at a given angle on a given circle.
		/// </summary>
		public static Vector2 CirclePosition( Vector2 center, float radius, float angle )
		{
			// Angle 0 points along +y from the centre and 90 along +x, so rising angles go
			// clockwise: center (0,0), radius 2 and angle 90 give (2,0).
			return new Vector2( center.x + radius * Mathf.Sin( angle * Mathf.Deg2Rad ),
								center.y + radius * Mathf.Cos( angle * Mathf.Deg2Rad ) );
		}

		/// <summary>
		/// Transform the given position into the given space by using the given source format
		/// </summary>
		public static Vector3 TransformTerrainSpace( Vector3 position,
													Terrain terrain,
													TerrainPositionType sourceType,
													TerrainPositionType targetType,
													bool forceIntoBounds
												)
		{
			// Source
			if( sourceType == TerrainPositionType.WorldSpace )
			{
				// Each source is first reduced to 0-1 fractions of the terrain, then scaled into
				// the target space. World x 150 on a terrain at x 100 with size 200 gives 0.25,
				// which as an alpha map target of width 512 becomes 128. Map sources and targets
				// carry no height, so y becomes 0.
				position -= terrain.GetPosition();

				position.x /= terrain.terrainData.size.x;
				position.y /= terrain.terrainData.size.y;
				position.z /= terrain.terrainData.size.z;
			}
			else if( TerrainPositionType.AlphaMap == sourceType )
			{
				position.x /= terrain.terrainData.alphamapWidth;
				position.y = 0.0f;
				position.z /= terrain.terrainData.alphamapHeight;
			}
			else if( TerrainPositionType.HeightMap == sourceType )
			{
				position.x /= terrain.terrainData.heightmapWidth;
				position.y = 0.0f;
				position.z /= terrain.terrainData.heightmapHeight;
			}

			if( forceIntoBounds )
			{
				// Clamping to [0,1] keeps the result on the terrain, and it happens in the
				// normalized space between the two steps.
				LimitVector3( ref position, 0, 1 );
			}

			// Target
			if( targetType == TerrainPositionType.WorldSpace )
			{
				position.x *= terrain.terrainData.size.x;
				position.y *= terrain.terrainData.size.y;
				position.z *= terrain.terrainData.size.z;

				position += terrain.GetPosition();
			}
			else if( TerrainPositionType.AlphaMap == targetType )
			{
				position.x *= terrain.terrainData.alphamapWidth;
				position.y = 0.0f;
				position.z *= terrain.terrainData.alphamapHeight;
			}
			else if( TerrainPositionType.HeightMap == targetType )
			{
				position.x *= terrain.terrainData.heightmapWidth;
				position.y = 0.0f;
				position.z *= terrain.terrainData.heightmapHeight;
			}

			return position;
		}

		/// <summary>
		/// Uses the given operator on the result
		/// </summary>
		public static void UseOperator( ref Vector3 result, Vector3 value, Vector3Operator op )
		{
			// result is the left operand for the non-commutative operators: Cross, Project onto
			// value, and Reflect off the plane with normal value. An unknown operator leaves
			// result unchanged.
			if( op == Vector3Operator.Add )
			{
				result = result + value;
			}
			else if( Vector3Operator.Sub == op )
			{
				result = result - value;
			}
			else if( Vector3Operator.Set == op )
			{
				result = value;
			}
			else if( Vector3Operator.Cross == op )
			{
				result = Vector3.Cross( result, value );
			}
			else if( Vector3Operator.Min == op )
			{
				result = Vector3.Min( result, value );
			}
			else if( Vector3Operator.Max == op )
			{
				result = Vector3.Max( result, value );
			}
			else if( Vector3Operator.Scale == op )
			{
				result = Vector3.Scale( result, value );
			}
			else if( Vector3Operator.Project == op )
			{
				result = Vector3.Project( result, value );
			}
			else if( Vector3Operator.Reflect == op )
			{
				result = Vector3.Reflect( result, value );
			}
		}
	}
}
