/*
 * Small array and list operations used by the settings and the handlers: growing, shrinking and
 * reordering arrays (add, remove, move an entry up or down), creating filled arrays (e.g. one text
 * per language), reusing lists, shuffling lists with the game's random numbers, dropping missing
 * game objects, and flattening vectors, rects, colors and curves into float arrays for the data
 * (and back for Vector3).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public static class ArrayHelper
	{
		/*
		============================================================================
		Array functions
		============================================================================
		*/
		/// <summary>
		/// Adds an item at the end of an array (a null array becomes a one-item array).
		/// </summary>
		public static void Add<T>(ref T[] array, T item)
		{
			if (array == null)
			{
				array = new T[] { item };
			}
			else
			{
				T[] tmp = new T[array.Length + 1];
				System.Array.Copy(array, tmp, array.Length);
				tmp[array.Length] = item;
				array = tmp;
			}
		}

		/// <summary>
		/// Removes the item at an index; an index outside the array changes nothing.
		/// </summary>
		public static void RemoveAt<T>(ref T[] array, int index)
		{
			if (array != null && index >= 0 && index < array.Length)
			{
				T[] tmp = new T[array.Length - 1];
				if (index > 0)
				{
					System.Array.Copy(array, 0, tmp, 0, index);
				}
				if (index < tmp.Length)
				{
					System.Array.Copy(array, index + 1, tmp, index, tmp.Length - index);
				}
				array = tmp;
			}
		}

		/// <summary>
		/// Swaps the item at an index with the one before it; the first item stays in place.
		/// </summary>
		public static void MoveUp<T>(ref T[] array, int index)
		{
			if (array != null && index > 0 && index < array.Length)
			{
				T tmp = array[index - 1];
				array[index - 1] = array[index];
				array[index] = tmp;
			}
		}

		/// <summary>
		/// Swaps the item at an index with the one after it; the last item stays in place.
		/// </summary>
		public static void MoveDown<T>(ref T[] array, int index)
		{
			if (array != null && index >= 0 && index < array.Length - 1)
			{
				T tmp = array[index + 1];
				array[index + 1] = array[index];
				array[index] = tmp;
			}
		}

		/// <summary>
		/// Creates an array of a size, each entry a new instance.
		/// </summary>
		public static T[] CreateArray<T>(int size) where T : new()
		{
			T[] array = new T[size < 0 ? 0 : size];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = new T();
			}
			return array;
		}

		/// <summary>
		/// Creates an array of a size, each entry set to a value.
		/// </summary>
		public static T[] CreateArray<T>(int size, T value)
		{
			T[] array = new T[size < 0 ? 0 : size];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
			return array;
		}


		/*
		============================================================================
		List functions
		============================================================================
		*/
		/// <summary>
		/// Makes a list ready for reuse: a null list is created, an existing one is cleared.
		/// </summary>
		public static void GetBlank<T>(ref List<T> list)
		{
			if (list == null)
			{
				list = new List<T>();
			}
			else
			{
				list.Clear();
			}
		}

		/// <summary>
		/// Shuffles a list in place (Fisher-Yates), using the game's random number generation.
		/// </summary>
		public static void Shuffle<T>(ref List<T> list)
		{
			if (list != null)
			{
				for (int i = list.Count - 1; i > 0; i--)
				{
					int j = UnityWrapper.Range(0, i + 1);
					// a random number setting that includes the maximum can answer i + 1
					if (j > i)
					{
						j = i;
					}
					if (j != i)
					{
						T tmp = list[i];
						list[i] = list[j];
						list[j] = tmp;
					}
				}
			}
		}

		/// <summary>
		/// Removes the missing (null or destroyed) game objects from a list and returns the list.
		/// </summary>
		public static List<GameObject> RemoveAllNull(List<GameObject> list)
		{
			if (list != null)
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i] == null)
					{
						list.RemoveAt(i);
					}
				}
			}
			return list;
		}


		/*
		============================================================================
		Float array functions
		============================================================================
		*/
		public static float[] ToArray(Vector2 vector)
		{
			return new float[] { vector.x, vector.y };
		}

		public static float[] ToArray(Vector2[] vector)
		{
			float[] array = new float[vector != null ? vector.Length * 2 : 0];
			for (int i = 0; i < array.Length / 2; i++)
			{
				array[i * 2] = vector[i].x;
				array[i * 2 + 1] = vector[i].y;
			}
			return array;
		}

		public static float[] ToArray(Vector3 vector)
		{
			return new float[] { vector.x, vector.y, vector.z };
		}

		/// <summary>
		/// Flattens vectors into x, y, z of each in turn.
		/// </summary>
		public static float[] ToArray(Vector3[] vector)
		{
			float[] array = new float[vector != null ? vector.Length * 3 : 0];
			for (int i = 0; i < array.Length / 3; i++)
			{
				array[i * 3] = vector[i].x;
				array[i * 3 + 1] = vector[i].y;
				array[i * 3 + 2] = vector[i].z;
			}
			return array;
		}

		public static float[] ToArray(Vector4 vector)
		{
			return new float[] { vector.x, vector.y, vector.z, vector.w };
		}

		public static float[] ToArray(Vector4[] vector)
		{
			float[] array = new float[vector != null ? vector.Length * 4 : 0];
			for (int i = 0; i < array.Length / 4; i++)
			{
				array[i * 4] = vector[i].x;
				array[i * 4 + 1] = vector[i].y;
				array[i * 4 + 2] = vector[i].z;
				array[i * 4 + 3] = vector[i].w;
			}
			return array;
		}

		public static float[] ToArray(Rect rect)
		{
			return new float[] { rect.x, rect.y, rect.width, rect.height };
		}

		public static float[] ToArray(Rect[] rect)
		{
			float[] array = new float[rect != null ? rect.Length * 4 : 0];
			for (int i = 0; i < array.Length / 4; i++)
			{
				array[i * 4] = rect[i].x;
				array[i * 4 + 1] = rect[i].y;
				array[i * 4 + 2] = rect[i].width;
				array[i * 4 + 3] = rect[i].height;
			}
			return array;
		}

		public static float[] ToArray(Color color)
		{
			return new float[] { color.r, color.g, color.b, color.a };
		}

		public static float[] ToArray(Color[] color)
		{
			float[] array = new float[color != null ? color.Length * 4 : 0];
			for (int i = 0; i < array.Length / 4; i++)
			{
				array[i * 4] = color[i].r;
				array[i * 4 + 1] = color[i].g;
				array[i * 4 + 2] = color[i].b;
				array[i * 4 + 3] = color[i].a;
			}
			return array;
		}

		/// <summary>
		/// Flattens the keys of a curve into time, value, in tangent and out tangent of each in turn.
		/// </summary>
		public static float[] ToArray(AnimationCurve curve)
		{
			Keyframe[] keys = curve != null ? curve.keys : new Keyframe[0];
			float[] array = new float[keys.Length * 4];
			for (int i = 0; i < keys.Length; i++)
			{
				array[i * 4] = keys[i].time;
				array[i * 4 + 1] = keys[i].value;
				array[i * 4 + 2] = keys[i].inTangent;
				array[i * 4 + 3] = keys[i].outTangent;
			}
			return array;
		}

		/// <summary>
		/// Gets a vector from x, y, z; missing values are 0.
		/// </summary>
		public static Vector3 GetVector3(float[] array)
		{
			Vector3 vector = Vector3.zero;
			if (array != null)
			{
				if (array.Length > 0)
				{
					vector.x = array[0];
				}
				if (array.Length > 1)
				{
					vector.y = array[1];
				}
				if (array.Length > 2)
				{
					vector.z = array[2];
				}
			}
			return vector;
		}

		/// <summary>
		/// Gets the vectors flattened by ToArray(Vector3[]); an incomplete last triple is dropped.
		/// </summary>
		public static Vector3[] GetVector3Array(float[] array)
		{
			Vector3[] vector = new Vector3[array != null ? array.Length / 3 : 0];
			for (int i = 0; i < vector.Length; i++)
			{
				vector[i] = new Vector3(array[i * 3], array[i * 3 + 1], array[i * 3 + 2]);
			}
			return vector;
		}
	}
}
