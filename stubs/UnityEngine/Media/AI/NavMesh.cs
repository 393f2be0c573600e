// Stand-ins for Unity's NavMesh, NavMeshHit, NavMeshPath and their enums (UnityEngine.AI): the whole world is walkable and free of obstacles, so samples hit where asked, paths are straight lines and raycasts reach their target.
using System;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		LowQualityObstacleAvoidance = 1,
		MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3,
		HighQualityObstacleAvoidance = 4
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

		public NavMeshPath()
		{
		}

		public Vector3[] corners
		{
			get { return (Vector3[])this.m_Corners.Clone(); }
		}

		public NavMeshPathStatus status
		{
			get { return this.m_Status; }
		}

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int count = Math.Min(results.Length, this.m_Corners.Length);
			Array.Copy(this.m_Corners, results, count);
			return count;
		}

		public void ClearCorners()
		{
			this.m_Corners = new Vector3[0];
			this.m_Status = NavMeshPathStatus.PathInvalid;
		}

		internal void SetStraight(Vector3 from, Vector3 to)
		{
			this.m_Corners = new Vector3[] { from, to };
			this.m_Status = NavMeshPathStatus.PathComplete;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Unity's built-in areas; costs by area index
		private static readonly string[] s_AreaNames = new string[] { "Walkable", "Not Walkable", "Jump" };
		private static float[] s_AreaCosts = NewCosts();

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// maxDistance and areaMask are ignored and the sample always lands on sourcePosition
			// at distance 0, whereas Unity returns false with no hit when no NavMesh lies within
			// maxDistance.
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			hit.normal = Vector3.up;
			hit.distance = 0f;
			hit.mask = 1;
			hit.hit = true;
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			// areaMask is ignored and the result is always a complete two-corner path returning
			// true, where Unity returns false or a partial path when the target can't be reached.
			path.SetStraight(sourcePosition, targetPosition);
			return true;
		}

		// nothing blocks the way: false, the hit at the target
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = targetPosition;
			hit.distance = Vector3.Distance(sourcePosition, targetPosition);
			hit.normal = Vector3.zero;
			hit.mask = 1;
			hit.hit = false;
			return false;
		}

		// a mesh without edges: false, the hit where the search started
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			hit.distance = float.PositiveInfinity;
			hit.mask = 1;
			hit.hit = false;
			return false;
		}

		public static int GetAreaFromName(string areaName)
		{
			return Array.IndexOf(s_AreaNames, areaName);
		}

		public static float GetAreaCost(int areaIndex)
		{
			CheckArea(areaIndex);
			return s_AreaCosts[areaIndex];
		}

		public static void SetAreaCost(int areaIndex, float cost)
		{
			CheckArea(areaIndex);
			s_AreaCosts[areaIndex] = cost;
		}

		internal static void CheckArea(int areaIndex)
		{
			if(areaIndex < 0 || areaIndex >= 32)
			{
				throw new IndexOutOfRangeException("Area index must be between 0 and 31");
			}
		}

		internal static void ResetAreas()
		{
			s_AreaCosts = NewCosts();
		}

		private static float[] NewCosts()
		{
			float[] costs = new float[32];
			for(int i = 0; i < costs.Length; i++)
			{
				costs[i] = 1f;
			}
			costs[2] = 2f;
			return costs;
		}
	}
}
