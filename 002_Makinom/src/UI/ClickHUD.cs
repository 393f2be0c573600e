/*
 * Holds a HUD element's click actions and runs them in order on a click. The first action that
 * reacts and also consumes the click ends the loop; otherwise the result tells whether any action
 * reacted.
 */
using Makinom;
using UnityEngine;

namespace Makinom.UI
{
	public class ClickHUD : BaseData
	{
		[EditorArray(false, "Add Click Action", "Adds a click action to this HUD element.", "", "Remove", "Removes this click action", "", foldoutText = new string[]{"Click Action", "Define what happens when clicking on the HUD element.", ""}, isCopy = true, isMove = true, foldout = true)]
		public HUDClickAction[] clickAction = new HUDClickAction[0];

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<int>("type"))
			{
				// old

				int tp = 0;
				data.Get("type", ref tp);

				// An older code above 0 becomes a single action whose type is the code minus 1, so
				// code 2 gives type 1. Code 0 adds no action.
				if(tp > 0)
				{
					HUDClickAction act = new HUDClickAction();
					act.SetData(data);
					act.type = (HUDClickType) (tp-1);

					clickAction = new HUDClickAction[] { act };
				}
			}
		}

		public bool Click(GameObject user, float releasedAfter, ref bool clickConsumed)
		{
			bool isClicked = false;

			for(int i=0; i<clickAction.Length; i++)
			{
				if(clickAction[i].Click(user, releasedAfter, ref clickConsumed))
				{
					if(clickConsumed)
					{
						return true;
					}

					isClicked = true;
				}
			}

			return isClicked;
		}
	}
}
