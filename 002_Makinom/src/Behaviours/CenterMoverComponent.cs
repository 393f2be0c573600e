/*
 * Each unpaused frame, re-places this object from its target list through
 * TransformHelper.SetCenterPosRot, adds an offset, and destroys the object once the accumulated
 * time reaches the duration given to SetCenter. SetCenter must be called first, because Update
 * does nothing while targets is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class CenterMoverComponent : MonoBehaviour
	{
		private bool localSpace = false;
		private Vector3 offset = Vector3.zero;
		private List<GameObject> targets;
		private float time = 0;
		private float time2 = 0;
		private GetFloat deltaTime;
		
		public void SetCenter(List<GameObject> list, bool ls, Vector3 o, float t, GetFloat deltaTime)
		{
			targets = list;
			localSpace = ls;
			offset = o;
			time = 0;
			time2 = t;
			this.deltaTime = deltaTime;
			ToCenter();
		}

		public void ToCenter()
		{
			TransformHelper.SetCenterPosRot(transform,targets);
			if (localSpace)
			{
				// The offset is read in this object's own axes and scale, after centering.
				transform.position = transform.TransformPoint(offset);
			}
			else
			{
				transform.position = transform.position + offset;
			}
		}

		private void Update()
		{
			if (!Maki.Game.Paused && targets != null)
			{
				// A supplied delta-time callback overrides the game's delta time; for example,
				// with t = 2 and steps of 0.5, the object is destroyed on the fourth unpaused
				// frame.
				time = time + (deltaTime == null ? Maki.Game.DeltaTime : deltaTime());
				ToCenter();

				if (time >= time2)
				{
					UnityWrapper.Destroy(gameObject);
				}
			}
		}
	}
}
