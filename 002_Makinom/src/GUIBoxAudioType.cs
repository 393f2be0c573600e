/*
 * Audio cases for a GUI box: none, cursor, accept, cancel, fail or value input.
 */
namespace Makinom
{
	public enum GUIBoxAudioType
	{
		None = 0,
		Cursor,
		Accept,
		Cancel,
		Fail,
		ValueInput
	}
}
