/*
 * Network object check: none, authority, local player, client or server.
 */
namespace Makinom
{
	public enum NetworkObjectCheckType
	{
		None = 0,
		HasAuthority,
		IsLocalPlayer,
		IsClient,
		IsServer
	}
}
