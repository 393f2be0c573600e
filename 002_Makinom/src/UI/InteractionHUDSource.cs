/*
 * Interaction HUD source: interaction control, cursor, or either one first.
 */
namespace Makinom.UI
{
	public enum InteractionHUDSource
	{
		InteractionControl = 0,
		Cursor,
		InteractionControlFirst,
		CursorFirst
	}
}
