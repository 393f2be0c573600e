/*
 * How a path is followed: by time or by speed.
 */
namespace Makinom
{
	public enum PathFollowType
	{
		Time = 0,
		Speed
	}
}
