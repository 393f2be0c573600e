// Stand-in for Unity's CanvasGroup (UnityEngine): alpha, interactable and raycast blocking for a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;
		private bool m_Interactable = true;
		private bool m_BlocksRaycasts = true;
		private bool m_IgnoreParentGroups;

		public CanvasGroup()
		{
		}

		public float alpha
		{
			get { return this.m_Alpha; }
			set { this.m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return this.m_Interactable; }
			set { this.m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return this.m_BlocksRaycasts; }
			set { this.m_BlocksRaycasts = value; }
		}

		public bool ignoreParentGroups
		{
			get { return this.m_IgnoreParentGroups; }
			set { this.m_IgnoreParentGroups = value; }
		}

		// walks up from a transform through the enabled groups until one ignores its parents
		internal static bool AllowsRaycasts(Transform from)
		{
			return Check(from, true);
		}

		internal static bool AllowsInteraction(Transform from)
		{
			return Check(from, false);
		}

		/// <summary>
		/// The walk passes over canvases, while Unity UI's graphic raycast also stops climbing at a
		/// canvas with overrideSorting.
		/// </summary>
		private static bool Check(Transform from, bool raycasts)
		{
			Transform current = from;
			while(current != null)
			{
				CanvasGroup[] groups = current.GetComponents<CanvasGroup>();
				bool stop = false;
				for(int i = 0; i < groups.Length; i++)
				{
					CanvasGroup group = groups[i];
					if(!group.enabled)
					{
						continue;
					}
					if(raycasts ? !group.m_BlocksRaycasts : !group.m_Interactable)
					{
						return false;
					}
					if(group.m_IgnoreParentGroups)
					{
						stop = true;
					}
				}
				if(stop)
				{
					return true;
				}
				current = current.parent;
			}
			return true;
		}
	}
}
