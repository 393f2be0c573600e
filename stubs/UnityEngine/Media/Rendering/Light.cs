// Stand-in for Unity's Light (UnityEngine) and its enums (LightType, LightShadows, LightRenderMode, LightmapBakeType, UnityEngine.Rendering.LightShadowResolution): a light keeping its values as set, with Unity's defaults.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum LightShadowResolution
	{
		FromQualitySettings = -1,
		Low = 0,
		Medium = 1,
		High = 2,
		VeryHigh = 3
	}
}

namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3,
		Rectangle = 3,
		Disc = 4
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public enum LightRenderMode
	{
		Auto = 0,
		ForcePixel = 1,
		ForceVertex = 2
	}

	public enum LightmapBakeType
	{
		Realtime = 4,
		Baked = 2,
		Mixed = 1
	}

	/// <summary>
	/// Unlike Unity's Light, which lights and shadows the scene, this stub only stores these
	/// values. They start at the listed defaults and act on nothing.
	/// </summary>
	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float bounceIntensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public Texture cookie { get; set; }
		public float cookieSize { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
		public LightShadows shadows { get; set; } = LightShadows.None;
		public float shadowStrength { get; set; } = 1f;
		public float shadowBias { get; set; } = 0.05f;
		public float shadowNormalBias { get; set; } = 0.4f;
		public float shadowNearPlane { get; set; } = 0.2f;
		public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
		public int shadowCustomResolution { get; set; } = -1;
		public LightRenderMode renderMode { get; set; } = LightRenderMode.Auto;
		public LightmapBakeType lightmapBakeType { get; set; } = LightmapBakeType.Realtime;
	}
}
