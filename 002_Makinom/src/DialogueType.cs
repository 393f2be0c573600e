/*
 * Kinds of dialogue: message, choice, auto-closing or notification.
 */
namespace Makinom
{
	public enum DialogueType
	{
		Message,
		Choice,
		AutoClose,
		Notification
	}
}
