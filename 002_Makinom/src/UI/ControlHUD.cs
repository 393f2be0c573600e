/*
 * A virtual control of a control HUD (for touch and mouse input): a positive or negative button, an
 * axis or a joystick that feeds input keys. A touch (or the left mouse button) that starts inside
 * the control's bounds presses it until released. While pressed, a button sets its input key's HUD
 * axis to 1 (positive) or -1 (negative); an axis or joystick follows the finger from its center,
 * up to the axis range, and sets the key(s) to the offset divided by the range (up is positive).
 * The HUD axes are set for the global input ID and reset before each GUI tick of the HUDs.
 * The control is drawn as an image, or a pressed image while pressed; for axes and joysticks the
 * image moves with the finger (PositionOffset).
 */
using UnityEngine;

namespace Makinom.UI
{
	public class ControlHUD : BaseData
	{
		[EditorHelp("Control Type", "Select the type of the control:\n- Positive Button: Sets the input key's axis to 1 while pressed.\n- Negative Button: Sets the input key's axis to -1 while pressed.\n- Axis: Sets the input key's axis by dragging along the horizontal or vertical axis.\n- Joystick: Sets the horizontal and vertical input keys' axes by dragging.", "")]
		public VirtualControlType type = VirtualControlType.PositiveButton;

		[EditorHelp("Input Key", "Select the input key that will be used.\nA joystick uses it for the horizontal axis.", "")]
		[EditorInfo(DataType.InputKey)]
		public int inputKeyID = 0;

		[EditorHelp("Vertical Input Key", "Select the input key that will be used for the vertical axis of the joystick.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("type", VirtualControlType.Joystick, endCheckGroup = true)]
		public int verticalInputKeyID = 0;

		[EditorHelp("Axis", "Select the axis of the control:\n- X: Horizontal.\n- Y: Vertical.", "")]
		[EditorLayout("type", VirtualControlType.Axis, endCheckGroup = true)]
		public Axis2Type axis = Axis2Type.X;

		[EditorHelp("Axis Center", "The center of the axis/joystick within the control's bounds.\nThe image is placed at the center, moved by dragging.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(new string[] { "type", "type" }, new object[] { VirtualControlType.Axis, VirtualControlType.Joystick }, needed = Needed.One)]
		public Vector2 axisCenter = new Vector2(50, 50);

		[EditorHelp("Is Percent (Center)", "The axis center is in percent of the control's size.", "")]
		public bool isPercentCenter = true;

		[EditorHelp("Axis Range", "The distance from the center at which the axis reaches its full value (1 or -1).", "")]
		[EditorLimit(0.0f)]
		[EditorLayout(endCheckGroup = true)]
		public float axisRange = 50;

		[EditorInfo(separator = true, titleLabel = "Image")]
		public BaseImage image = new BaseImage();

		[EditorInfo(separator = true, titleLabel = "Image Bounds")]
		public HUDImageBounds imageBounds = new HUDImageBounds();

		[EditorHelp("Use Pressed Image", "A different image is displayed while the control is pressed.", "")]
		[EditorInfo(separator = true)]
		public bool usePressed = false;

		[EditorLayout("usePressed", true, autoInit = true)]
		public BaseImage pressedImage;

		[EditorInfo(separator = true, titleLabel = "Pressed Image Bounds")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public HUDImageBounds pressedImageBounds;

		/// <summary>
		/// The finger (or -2 for the mouse) pressing the control, -1 when not pressed.
		/// </summary>
		private int fingerID = -1;

		private Vector2 positionOffset = Vector2.zero;

		public ControlHUD()
		{
		}

		/// <summary>
		/// Whether the control is pressed.
		/// </summary>
		public bool IsPressed
		{
			get { return fingerID != -1; }
		}

		/// <summary>
		/// The offset of the finger from the axis center (within the axis range); zero for buttons
		/// and while not pressed.
		/// </summary>
		public Vector2 PositionOffset
		{
			get { return positionOffset; }
		}

		/// <summary>
		/// Whether the control moves its image (axis and joystick).
		/// </summary>
		public bool IsAxis
		{
			get { return VirtualControlType.Axis == type || VirtualControlType.Joystick == type; }
		}

		/// <summary>
		/// The axis center in the bounds' coordinates (relative to their position).
		/// </summary>
		public Vector2 GetCenter(Rect bounds)
		{
			return isPercentCenter ?
				new Vector2(bounds.width * axisCenter.x / 100f, bounds.height * axisCenter.y / 100f) :
				axisCenter;
		}

		/// <summary>
		/// Draws the control in the bounds (immediate-mode GUI): the pressed image while pressed
		/// (if used), else the image; moved with the finger for axes and joysticks.
		/// </summary>
		public void Show(Rect bounds)
		{
			Vector2 offset = IsAxis ? positionOffset + GetCenter(bounds) : Vector2.zero;
			if(IsPressed && usePressed && pressedImage != null && pressedImageBounds != null)
			{
				pressedImage.Show(pressedImageBounds.GetBounds(offset, bounds));
			}
			else if(image != null)
			{
				image.Show(imageBounds.GetBounds(offset, bounds));
			}
		}

		/// <summary>
		/// Handles the touch/mouse input and feeds the input keys, once per GUI tick while the HUD
		/// is shown.
		/// </summary>
		/// <param name="layerBounds">The control's bounds in the GUI layer's coordinates.</param>
		/// <param name="layer">The GUI layer of the HUD's box (converts screen positions).</param>
		public void Tick(Rect layerBounds, GUILayerSetting layer)
		{
			TouchControl touch = Maki.Control.Touch;

			if(fingerID == -1)
			{
				int id = touch.GetStartWithin(layerBounds, layer);
				if(id != -1)
				{
					touch.Use(id);
					fingerID = id;
				}
			}
			else if(!touch.HasFingerID(fingerID) || touch.IsPhase(fingerID, InputHandling.Up))
			{
				Release();
				return;
			}

			if(fingerID != -1)
			{
				if(IsAxis)
				{
					Vector2 position = layer.GetScreenPosition(touch.GetPosition(fingerID));
					Vector2 center = layerBounds.position + GetCenter(layerBounds);
					positionOffset = position - center;
					if(VirtualControlType.Axis == type)
					{
						if(Axis2Type.X == axis)
						{
							positionOffset.y = 0;
						}
						else
						{
							positionOffset.x = 0;
						}
					}
					if(positionOffset.magnitude > axisRange)
					{
						positionOffset = positionOffset.normalized * axisRange;
					}
				}
				SetInput();
			}
		}

		/// <summary>
		/// Lets go of the control: it isn't pressed anymore and the image returns to the center.
		/// </summary>
		public void Release()
		{
			fingerID = -1;
			positionOffset = Vector2.zero;
		}

		/// <summary>
		/// Sets the HUD axis of the input key(s) from the pressed control (GUI y grows downward, so
		/// dragging up gives a positive vertical value).
		/// </summary>
		private void SetInput()
		{
			int inputID = Maki.Control.InputID;
			if(VirtualControlType.PositiveButton == type)
			{
				Maki.InputKeys.Get(inputKeyID).SetAxisHUD(inputID, 1);
			}
			else if(VirtualControlType.NegativeButton == type)
			{
				Maki.InputKeys.Get(inputKeyID).SetAxisHUD(inputID, -1);
			}
			else
			{
				float x = axisRange > 0 ? positionOffset.x / axisRange : 0;
				float y = axisRange > 0 ? -positionOffset.y / axisRange : 0;
				if(VirtualControlType.Axis == type)
				{
					Maki.InputKeys.Get(inputKeyID).SetAxisHUD(inputID, Axis2Type.X == axis ? x : y);
				}
				else
				{
					Maki.InputKeys.Get(inputKeyID).SetAxisHUD(inputID, x);
					Maki.InputKeys.Get(verticalInputKeyID).SetAxisHUD(inputID, y);
				}
			}
		}
	}
}
