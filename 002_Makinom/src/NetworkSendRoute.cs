/*
 * Direction a network send takes: from the server or to the server.
 */
namespace Makinom
{
	public enum NetworkSendRoute
	{
		FromServer = 0,
		ToServer
	}
}
