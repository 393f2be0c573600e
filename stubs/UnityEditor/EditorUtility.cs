// Stand-in for Unity's EditorUtility (UnityEditor): SetDirty records the objects it is given, for the host to read; written from 004's calls.
using System.Collections.Generic;

namespace UnityEditor
{
	public static class EditorUtility
	{
		private static readonly List<UnityEngine.Object> s_Dirty = new List<UnityEngine.Object>();

		/// <summary>Host-facing: the objects marked dirty, in order.</summary>
		public static IReadOnlyList<UnityEngine.Object> Dirtied
		{
			get { return s_Dirty; }
		}

		/// <summary>Host-facing: forgets the objects marked dirty.</summary>
		public static void Reset()
		{
			s_Dirty.Clear();
		}

		public static void SetDirty(UnityEngine.Object target)
		{
			s_Dirty.Add(target);
		}
	}
}
