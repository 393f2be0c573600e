/*
 * Marks a new UI object made from a prefab, so the UI pool can take it back and hand it out again
 * for the same prefab instead of instantiating a new one.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class UIPoolComponent : MonoBehaviour
	{
		private GameObject prefab;

		/// <summary>
		/// The prefab this object was made from (the pool's key).
		/// </summary>
		public GameObject Prefab
		{
			get { return this.prefab; }
			set { this.prefab = value; }
		}

		/// <summary>
		/// The pool component of an object made from the prefab (added if missing).
		/// </summary>
		public static UIPoolComponent Mark(GameObject gameObject, GameObject prefab)
		{
			UIPoolComponent pool = gameObject.GetComponent<UIPoolComponent>();
			if(pool == null)
			{
				pool = gameObject.AddComponent<UIPoolComponent>();
			}
			pool.prefab = prefab;
			return pool;
		}
	}
}
