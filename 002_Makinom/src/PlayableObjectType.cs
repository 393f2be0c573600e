/*
 * Object a playable uses: the owner, the track object, the player or a found object.
 */
namespace Makinom
{
	public enum PlayableObjectType
	{
		Owner = 0,
		TrackObject,
		Player,
		FindObject
	}
}
