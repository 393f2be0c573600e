// Stand-in for Unity's BaseRaycaster (UnityEngine.EventSystems): finds what lies under a screen position for the EventSystem.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
		protected BaseRaycaster()
		{
		}

		// appends what lies under eventData.position (screen pixels from the bottom left)
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		public abstract Camera eventCamera { get; }

		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}

		public override string ToString()
		{
			return "Name: " + this.gameObject + "\neventCamera: " + this.eventCamera + "\nsortOrderPriority: " + this.sortOrderPriority;
		}
	}
}
