/*
 * Shows a virtual control as an image label. CreateObject builds a normal image and, if enabled, a
 * pressed image from the control's image settings, then registers the label with the box's UI
 * component. Tick switches which of the two images is active from the control's pressed state and,
 * for axis and joystick controls, moves the visible image to follow the control's position offset.
 * Moves and resizes apply to the bounds and to both image transforms, so the two images stay
 * aligned.
 */
using UnityEngine;
using Makinom;
using UnityEngine.UI;

namespace Makinom.UI
{
	public class ControlLabel : BaseLabel
	{
		public ControlHUD control = null;
		public RectTransform pressedRectTransform = null;

		public ControlLabel(ControlHUD control, Rect bounds)
		{
			this.control = control;
			this.bounds = bounds;
		}

		/// <summary>
		/// A zero length means there is no text; NewUITyping is likewise empty.
		/// </summary>
		public override int Length
		{
			get{ return 0;}
		}

		/// <summary>
		/// All Show variants draw the control at the label's bounds and ignore the length or
		/// position passed in.
		/// </summary>
		public override void Show()
		{
			control.Show(bounds);
		}

		public override void Show(int length)
		{
			control.Show(bounds);
		}

		public override void ShowAt(Vector2 position)
		{
			control.Show(bounds);
		}

		/// <summary>
		/// Both image transforms shift by the same amount as the bounds, so the pressed image stays
		/// over the normal one.
		/// </summary>
		public override void ChangeX(float add)
		{
			bounds.x += add;
			
			if(rectTransform != null)
			{
				rectTransform.anchoredPosition += new Vector2(add, 0);
			}

			if(pressedRectTransform != null)
			{
				pressedRectTransform.anchoredPosition += new Vector2(add, 0);
			}
		}

		public override void ChangeY(float add)
		{
			bounds.y += add;
			
			if(rectTransform != null)
			{
				rectTransform.anchoredPosition += new Vector2(0, -add);
			}

			if(pressedRectTransform != null)
			{
				pressedRectTransform.anchoredPosition += new Vector2(0, -add);
			}
		}
		
		public override void SetSize(float width, float height) 
		{
			base.SetSize(width, height);
			if(rectTransform != null)
			{
				rectTransform.sizeDelta = new Vector2(width, height);
			}

			if(pressedRectTransform != null)
			{
				pressedRectTransform.sizeDelta = new Vector2(width, height);
			}
		}
		public override void SetHeight(float height) 
		{
			base.SetHeight(height);
			if(rectTransform != null)
			{
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
			}

			if(pressedRectTransform != null)
			{
				pressedRectTransform.sizeDelta = new Vector2(pressedRectTransform.sizeDelta.x, height);
			}
		}

		public override void CreateObject(GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister)
		{
			rectTransform = null;
			pressedRectTransform = null;

			ImageLabel image = null;

			// Axis and joystick images sit at the control's position offset plus the axis center.
			// When isPercentCenter is set, the center is read as a percent of the label bounds:
			// for bounds 200 by 100 and center (50, 50), the offset gains (100, 50). Other control
			// types use a zero offset.
			if(VirtualControlType.Axis == control.type || VirtualControlType.Joystick == control.type)
			{
				image = control.image.Create(control.imageBounds.GetBounds(control.PositionOffset + (control.isPercentCenter ? new Vector2(bounds.width * control.axisCenter.x / 100f, bounds.height * control.axisCenter.y / 100f) : control.axisCenter), bounds));
			}
			else
			{
				image = control.image.Create(control.imageBounds.GetBounds(Vector2.zero, bounds));
			}

			if(image != null)
			{
				image.CreateObject(box, parent, addNoFlash, poolUnregister);
				if(image.rectTransform != null)
				{
					rectTransform = image.rectTransform;
				}
			}

			if(control.usePressed)
			{
				image = null;
				
				if(VirtualControlType.Axis == control.type || VirtualControlType.Joystick == control.type)
				{
					image = control.pressedImage.Create(control.pressedImageBounds.GetBounds(control.PositionOffset + (control.isPercentCenter ? new Vector2(bounds.width * control.axisCenter.x / 100f, bounds.height * control.axisCenter.y / 100f) : control.axisCenter), bounds));
				}
				else
				{
					image = control.pressedImage.Create(control.pressedImageBounds.GetBounds(Vector2.zero, bounds));
				}
				
				if(image != null)
				{
					image.CreateObject(box, parent, addNoFlash, poolUnregister);
					if(image.rectTransform != null)
					{
						pressedRectTransform = image.rectTransform;
						// The pressed image starts hidden, and Tick shows it while the control is
						// pressed.
						pressedRectTransform.gameObject.SetActive(false);
					}
				}
			}

			if(box != null)
			{
				box.uiComponent.AddControlLabel(this);
			}
		}
		
		public override void NewUITyping(int length, bool show)
		{
		}
		
		/// <summary>
		/// Both transforms go back to the image label pool, the pressed one included.
		/// </summary>
		public override void ReturnToPool()
		{
			Maki.GUI.NewUIPool.AddImageLabel(rectTransform);
			Maki.GUI.NewUIPool.AddImageLabel(pressedRectTransform);
		}

		public void Tick()
		{
			// The pressed image is used only if one was created; otherwise the normal image stays
			// in use even while the control is pressed.
			if(control.IsPressed && control.usePressed && pressedRectTransform != null)
			{
				// Active states change only on a switch, not on every call.
				if(!pressedRectTransform.gameObject.activeInHierarchy)
				{
					pressedRectTransform.gameObject.SetActive(true);
					if(rectTransform != null)
					{
						rectTransform.gameObject.SetActive(false);
					}
				}

				if(VirtualControlType.Axis == control.type || VirtualControlType.Joystick == control.type)
				{
					Rect r2 = control.pressedImageBounds.GetBounds(control.PositionOffset + (control.isPercentCenter ? new Vector2(bounds.width * control.axisCenter.x / 100f, bounds.height * control.axisCenter.y / 100f) : control.axisCenter), bounds);
						
					// Bounds y grows downward while anchoredPosition y grows upward, so y is
					// negated.
					pressedRectTransform.anchoredPosition = new Vector2(r2.x, -r2.y);
				}
			}
			else if(rectTransform != null)
			{
				if(!rectTransform.gameObject.activeInHierarchy)
				{
					rectTransform.gameObject.SetActive(true);
					if(pressedRectTransform != null)
					{
						pressedRectTransform.gameObject.SetActive(false);
					}
				}
				
				if(VirtualControlType.Axis == control.type || VirtualControlType.Joystick == control.type)
				{
					Rect r1 = control.imageBounds.GetBounds(control.PositionOffset + (control.isPercentCenter ? new Vector2(bounds.width * control.axisCenter.x / 100f, bounds.height * control.axisCenter.y / 100f) : control.axisCenter), bounds);
		 
					rectTransform.anchoredPosition = new Vector2(r1.x, -r1.y);
				}
			}
		}
	}
}
