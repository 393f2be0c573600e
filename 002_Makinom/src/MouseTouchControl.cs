/*
 * Mouse or touch input that starts something (e.g. a raycast from the cursor): the type selects
 * mouse, touch or both, the mode the phase (start, move, end or hold). Interacted tells if the
 * input happened in this frame and where (screen position).
 */
using UnityEngine;

namespace Makinom
{
	public class MouseTouchControl : BaseData
	{
		[EditorHelp("Mouse/Touch Control", "Select which input is used:\n" +
			"- None: No mouse/touch control.\n" +
			"- Mouse: The mouse.\n" +
			"- Touch: Touches.\n" +
			"- Both: The mouse and touches.", "")]
		public MouseTouchType type = MouseTouchType.None;

		[EditorHelp("Mouse Button", "The mouse button that is used (0 = left, 1 = right, 2 = middle).", "")]
		[EditorLayout("type", MouseTouchType.Touch, elseCheckGroup = true)]
		[EditorLimit(0, false)]
		public int mouseButton = 0;

		[EditorHelp("Touch Count", "The number of touches (fingers) needed.", "")]
		[EditorLayout(endCheckGroup = true)]
		[EditorLimit(1, false)]
		public int touchCount = 1;

		[EditorHelp("Mode", "Select when the input counts:\n" +
			"- Start: When the button is pressed/the touch starts.\n" +
			"- Move: While the button is held/the touch moves and the position changes.\n" +
			"- End: When the button is released/the touch ends.\n" +
			"- Hold: While the button is held/the touch is held.", "")]
		[EditorLayout("type", MouseTouchType.None, elseCheckGroup = true, endCheckGroup = true)]
		public MouseTouchMode mode = MouseTouchMode.Start;

		public MouseTouchControl()
		{
		}

		/// <summary>
		/// Whether mouse or touch control is used.
		/// </summary>
		public bool Active
		{
			get { return MouseTouchType.None != this.type; }
		}

		/// <summary>
		/// Whether the mouse or touch input happened in this frame; point is set to its screen
		/// position.
		/// </summary>
		public bool Interacted(ref Vector3 point)
		{
			if((MouseTouchType.Mouse == this.type || MouseTouchType.Both == this.type) &&
				this.MouseInteracted())
			{
				point = Input.mousePosition;
				return true;
			}
			if((MouseTouchType.Touch == this.type || MouseTouchType.Both == this.type) &&
				Input.touchCount >= this.touchCount)
			{
				Touch[] touches = Input.touches;
				for(int i = 0; i < touches.Length; i++)
				{
					if(this.IsPhase(touches[i].phase))
					{
						point = touches[i].position;
						return true;
					}
				}
			}
			return false;
		}

		private bool MouseInteracted()
		{
			if(MouseTouchMode.Start == this.mode)
			{
				return Input.GetMouseButtonDown(this.mouseButton);
			}
			else if(MouseTouchMode.Move == this.mode)
			{
				return Input.GetMouseButton(this.mouseButton) &&
					Maki.Control != null && Maki.Control.MouseMoved;
			}
			else if(MouseTouchMode.End == this.mode)
			{
				return Input.GetMouseButtonUp(this.mouseButton);
			}
			return Input.GetMouseButton(this.mouseButton);
		}

		private bool IsPhase(TouchPhase phase)
		{
			if(MouseTouchMode.Start == this.mode)
			{
				return TouchPhase.Began == phase;
			}
			else if(MouseTouchMode.Move == this.mode)
			{
				return TouchPhase.Moved == phase;
			}
			else if(MouseTouchMode.End == this.mode)
			{
				return TouchPhase.Ended == phase || TouchPhase.Canceled == phase;
			}
			return TouchPhase.Stationary == phase || TouchPhase.Moved == phase;
		}
	}
}
