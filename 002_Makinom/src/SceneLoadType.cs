/*
 * Scene loading: direct or async, each as a single or an additive load.
 */
namespace Makinom
{
	public enum SceneLoadType
	{
		LoadLevel = 0,
		LoadLevelAdditive,
		LoadAsync,
		LoadAsyncAdditive
	}
}
