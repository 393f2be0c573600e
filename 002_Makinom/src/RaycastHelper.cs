/*
 * Casts a ray against Unity's 3D physics, 2D physics or both, as chosen by RaycastType, and wraps
 * each hit in RaycastOutput so callers handle either kind the same way. The single-hit overloads
 * return true with the first hit found. RaycastAll gathers every hit into one list sorted by
 * distance through RaycastOutputSorter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public static class RaycastHelper
	{
		/// <summary>
		/// Uses unlimited range and the default layers. For First3D the 2D cast runs only when the
		/// 3D cast misses, and First2D works the other way round; the two hits are never compared
		/// by distance.
		/// </summary>
		public static bool Raycast(RaycastType raycastType, Vector3 origin, Vector3 direction, out RaycastOutput output)
		{
			if(raycastType == RaycastType.Only3D)
			{ RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit))
				{ output = new RaycastOutput(hit); return true; } }
			else if(RaycastType.Only2D == raycastType)
			{ RaycastHit2D hit2D = Physics2D.Raycast(origin, direction);
				// Physics2D.Raycast returns a struct even on a miss, so a hit is detected by a
				// non-null collider. The Vector3 origin and direction convert to Vector2, dropping
				// z: an origin of (1, 2, 5) casts from (1, 2).
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; } }
			else if(RaycastType.First3D == raycastType)
			{ RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit))
				{ output = new RaycastOutput(hit); return true; }
				RaycastHit2D hit2D = Physics2D.Raycast(origin, direction);
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; } }
			else if(RaycastType.First2D == raycastType)
			{ RaycastHit2D hit2D = Physics2D.Raycast(origin, direction);
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; }
				RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit))
				{ output = new RaycastOutput(hit); return true; } }
			// Reached on a miss and for any raycastType value not handled above; the out parameter
			// must still be assigned, so an empty output is returned with false.
			output = new RaycastOutput();
			return false;
		}
		
		/// <summary>
		/// Follows the same branch rules as the overload above, limited to distance and to the
		/// layers in layerMask.
		/// </summary>
		public static bool Raycast(RaycastType raycastType, Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, LayerMask layerMask)
		{
			if(raycastType == RaycastType.Only3D)
			{ RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit, distance, layerMask))
				{ output = new RaycastOutput(hit); return true; } }
			else if(RaycastType.Only2D == raycastType)
			{ RaycastHit2D hit2D = Physics2D.Raycast(origin, direction, distance, layerMask);
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; } }
			else if(RaycastType.First3D == raycastType)
			{ RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit, distance, layerMask))
				{ output = new RaycastOutput(hit); return true; }
				RaycastHit2D hit2D = Physics2D.Raycast(origin, direction, distance, layerMask);
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; } }
			else if(RaycastType.First2D == raycastType)
			{ RaycastHit2D hit2D = Physics2D.Raycast(origin, direction, distance, layerMask);
				if(hit2D.collider != null)
				{ output = new RaycastOutput(hit2D); return true; }
				RaycastHit hit;
				if(Physics.Raycast(origin, direction, out hit, distance, layerMask))
				{ output = new RaycastOutput(hit); return true; } }
			output = new RaycastOutput();
			return false;
		}
		
		public static List<RaycastOutput> RaycastAll(RaycastType raycastType, Vector3 origin, Vector3 direction, float distance, LayerMask layerMask)
		{
			List<RaycastOutput> outputList = new List<RaycastOutput>();
			if(raycastType == RaycastType.Only3D)
			{ RaycastHit[] hit = Physics.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit.Length; i++)
				{ outputList.Add(new RaycastOutput(hit[i])); } }
			else if(RaycastType.Only2D == raycastType)
			{ RaycastHit2D[] hit = Physics2D.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit.Length; i++)
				{ outputList.Add(new RaycastOutput(hit[i])); } }
			else if(RaycastType.First3D == raycastType)
			{ RaycastHit[] hit = Physics.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit.Length; i++)
				{ outputList.Add(new RaycastOutput(hit[i])); }
				RaycastHit2D[] hit2 = Physics2D.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit2.Length; i++)
				{ outputList.Add(new RaycastOutput(hit2[i])); } }
			else if(RaycastType.First2D == raycastType)
			{ RaycastHit2D[] hit = Physics2D.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit.Length; i++)
				{ outputList.Add(new RaycastOutput(hit[i])); }
				RaycastHit[] hit2 = Physics.RaycastAll(origin, direction, distance, layerMask);
				for(int i = 0; i < hit2.Length; i++)
				{ outputList.Add(new RaycastOutput(hit2[i])); } }
			// For First3D and First2D both hit sets are merged, so the sort by distance decides
			// the final order and the physics named first only affects which hits were added
			// first. List.Sort is not stable, so hits at equal distance may come out in either
			// order.
			if(outputList.Count > 0) {outputList.Sort(new RaycastOutputSorter());}
			return outputList;
		}
	}
	
	/// <summary>
	/// Orders outputs by ascending distance; a hit at 1.5 comes before one at 4.
	/// </summary>
	public class RaycastOutputSorter : System.Collections.Generic.IComparer<RaycastOutput>
	{
		public int Compare(RaycastOutput x, RaycastOutput y)
		{ return x.distance.CompareTo(y.distance); }
	}
}
