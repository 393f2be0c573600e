/*
 * Whether a position or offset is given in the local space of a game object (its position,
 * rotation and scale) or in world space. Upgrade reads older data, which stored the choice as a
 * bool under a key of the owning settings.
 */
using UnityEngine;

namespace Makinom
{
	public class LocalSpace : BaseData
	{
		[EditorHelp("Local Space", "The position is in local space of the game object.\nIf disabled, the position is in world space.", "")]
		public bool localSpace = false;

		public LocalSpace()
		{
		}

		public LocalSpace(bool localSpace)
		{
			this.localSpace = localSpace;
		}

		/// <summary>
		/// Reads the older bool stored under "localSpace".
		/// </summary>
		public void Upgrade(DataObject data)
		{
			Upgrade(data, "localSpace");
		}

		/// <summary>
		/// Reads the older bool stored under the key; the current form of the data is left alone.
		/// </summary>
		public void Upgrade(DataObject data, string key)
		{
			if (data != null && data.Contains<bool>(key))
			{
				data.Get<bool>(key, ref localSpace);
			}
		}

		/// <summary>
		/// The position of a transform with an offset added, in the transform's local space (its
		/// axes and scale) or in world space.
		/// </summary>
		public Vector3 GetOffsetPosition(Transform transform, Vector3 offset)
		{
			return localSpace ? transform.TransformPoint(offset) : transform.position + offset;
		}

		/// <summary>
		/// A position given in the transform's local space as world position, or a world position
		/// as it is.
		/// </summary>
		public Vector3 GetPosition(Transform transform, Vector3 position)
		{
			return localSpace ? transform.TransformPoint(position) : position;
		}
	}
}
