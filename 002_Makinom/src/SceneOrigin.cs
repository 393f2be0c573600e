/*
 * Scene source: defined, stored or from the server.
 */
namespace Makinom
{
	public enum SceneOrigin
	{
		Define = 0,
		Stored,
		Server
	}
}
