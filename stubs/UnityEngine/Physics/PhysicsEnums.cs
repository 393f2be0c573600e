// Stand-in for Unity's physics enums (UnityEngine): ForceMode, ForceMode2D, CollisionFlags, RigidbodyConstraints, RigidbodyConstraints2D, RigidbodyType2D.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7
	}

	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}
}
