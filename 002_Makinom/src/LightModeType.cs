/*
 * Light mode settings: light type, lightmap bake type, render mode, shadow resolution and shadows.
 */
namespace Makinom
{
	public enum LightModeType
	{
		LightType = 0,
		LightmapBakeType,
		RenderMode,
		ShadowResolution,
		LightShadows
	}
}
