namespace Makinom
{
	/// <summary>
	/// Virtual control kinds: positive button, negative button, axis or joystick.
	/// </summary>
	public enum VirtualControlType
	{
		PositiveButton = 0,
		NegativeButton,
		Axis,
		Joystick
	}
}
