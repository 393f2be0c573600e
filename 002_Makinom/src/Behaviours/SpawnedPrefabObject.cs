/*
 * Switches this object active or inactive, at once when the delay is zero or less, otherwise after
 * that many seconds in a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class SpawnedPrefabObject : MonoBehaviour 
	{
		public GameObject usedPrefab;

		public void SetActive(bool active,float time)
		{
			if (time > 0f)
			{
				StartCoroutine(SetActive2(active,time));
			}
			else
			{
				gameObject.SetActive(active);
			}
		}
		private IEnumerator SetActive2(bool active,float time)
		{
			yield return new WaitForSeconds(time);
			gameObject.SetActive(active);
		}
	}
}
