/*
 * Maps each parameter kind to the C# or Unity type that holds its value, checking the kinds in
 * order and returning the first match.
 */
using System;
using UnityEngine;

namespace Makinom
{
    public static class EnumConverter
    {
        public static void Convert(ref object type, object value)
        {

        }

        /// <summary>
        /// Returns null for any kind not listed here, so callers must check the result before using
        /// it as a type.
        /// </summary>
        public static Type ToType(ParameterType type)
        {
            if (ParameterType.String == type)
            {
                return typeof(string);
            }
            else if (ParameterType.Bool == type)
            {
                return typeof(bool);
            }
            else if (ParameterType.Int == type)
            {
                return typeof(int);
            }
            else if (ParameterType.Float == type)
            {
                return typeof(float);
            }
            else if (ParameterType.Vector2 == type)
            {
                return typeof(Vector2);
            }
            else if (ParameterType.Vector3 == type)
            {
                return typeof(Vector3);
            }
            else if (ParameterType.Quaternion == type)
            {
                return typeof(Quaternion);
            }
            else if (ParameterType.Color == type)
            {
                // Maps to the float-based Color, not Color32.
                return typeof(Color);
            }
            else if (ParameterType.LayerMask == type)
            {
                return typeof(LayerMask);
            }
            else if (ParameterType.GameObject == type ||
                ParameterType.Prefab == type)
            {
                // GameObject and Prefab share one type, because a prefab is referenced as a
                // GameObject asset.
                return typeof(GameObject);
            }
            else if (ParameterType.AudioClip == type)
            {
                return typeof(AudioClip);
            }
            else if (ParameterType.AudioMixer == type)
            {
                // The audio mixer types are fully qualified because UnityEngine.Audio is not
                // imported.
                return typeof(UnityEngine.Audio.AudioMixer);
            }
            else if (ParameterType.AudioMixerGroup == type)
            {
                return typeof(UnityEngine.Audio.AudioMixerGroup);
            }
            else if (ParameterType.Texture == type)
            {
                return typeof(Texture);
            }
            else if (ParameterType.Material == type)
            {
                return typeof(Material);
            }
            else if (ParameterType.PhysicMaterial == type)
            {
                // PhysicMaterial covers 3D physics; 2D colliders use PhysicsMaterial2D, below.
                return typeof(PhysicMaterial);
            }
            else if (ParameterType.PhysicsMaterial2D == type)
            {
                return typeof(PhysicsMaterial2D);
            }
            else if (ParameterType.Sprite == type)
            {
                return typeof(Sprite);
            }
            else if (ParameterType.Component == type)
            {
                // Component is the base of all attachable Unity types, Transform included, yet
                // Transform has its own kind below.
                return typeof(Component);
            }
            else if (ParameterType.Transform == type)
            {
                return typeof(Transform);
            }
            else
            {
                return null;
            }
        }
    }
}
