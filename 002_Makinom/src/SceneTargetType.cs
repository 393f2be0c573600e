/*
 * Scene target: none, a spawn ID or a position.
 */
namespace Makinom
{
	public enum SceneTargetType
	{
		None = 0,
		SpawnID,
		Position
	}
}
