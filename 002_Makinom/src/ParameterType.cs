/*
 * Twenty-two parameter kinds, from plain values to asset references; ParameterTypeSimple keeps the
 * first seven under the same numbers.
 */
using System;

namespace Makinom
{
	public enum ParameterType
	{
		String = 0,
		Bool,
		Int,
		Float,
		Vector2,
		Vector3,
		Quaternion,
		Color,
		LayerMask,
		GameObject,
		Prefab,
		AudioClip,
		AudioMixer,
		AudioMixerGroup,
		Sprite,
		Texture,
		Material,
		PhysicMaterial,
		PhysicsMaterial2D,
		Component,
		Enum,
		Transform
	}
}
