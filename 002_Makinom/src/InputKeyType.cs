/*
 * Where an input key reads its input: keyboard (or mouse/joystick button) key codes, a named
 * button or a named axis of Unity's input manager.
 */
namespace Makinom
{
	public enum InputKeyType
	{
		KeyCode = 0,
		UnityButton,
		UnityAxis
	}
}
