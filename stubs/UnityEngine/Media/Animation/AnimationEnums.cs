// Stand-ins for Unity's animation enums (UnityEngine): wrap, blend, culling, play and queue modes of the legacy Animation, and the Animator's culling and update modes.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}
}
