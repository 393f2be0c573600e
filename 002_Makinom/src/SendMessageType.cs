/*
 * Unity messaging method: SendMessage, SendMessageUpwards or BroadcastMessage.
 */
namespace Makinom
{
	public enum SendMessageType
	{
		SendMessage = 0,
		SendMessageUpwards,
		BroadcastMessage
	}
}
