/*
 * Provides comparers for sorting lists of strings, bools, ints, floats and Vector3 values, each of
 * which can reverse the order through the invert flag given to its constructor. Every comparer
 * returns the standard CompareTo result, so it can be passed straight to List.Sort or Array.Sort.
 * The Vector3 comparer also takes a sort type that picks either squared length or a priority order
 * of the three axes.
 */
using System.Collections;
using System.Collections.Generic;
 
namespace Makinom {
	
	public class StringVariableListSorter : IComparer<string> {
		private bool invert = false;
		public StringVariableListSorter (bool invert){
			this.invert = invert;
		}
		public int Compare(string x, string y)
		{
		    // Reversing the operands, not negating the result, is what turns an ascending order
		    // into a descending one.
		    return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
	
	public class BoolVariableListSorter : IComparer<bool> {
		private bool invert = false;
		public BoolVariableListSorter (bool invert){
			this.invert = invert;
		}
		public int Compare(bool x, bool y){
			// With bool.CompareTo, false sorts before true, so invert puts true values first.
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
	
	public class IntVariableListSorter : IComparer<int> {
		private bool invert = false;
		public IntVariableListSorter (bool invert){
			this.invert = invert;
		}
		public int Compare(int x, int y){
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
	
	public class FloatVariableListSorter : IComparer<float> {
		private bool invert = false;
		public FloatVariableListSorter (bool invert){
			this.invert = invert;
		}
		public int Compare(float x, float y){
			return invert ? y.CompareTo(x) : x.CompareTo(y);
		}
	}
	
	public class Vector3VariableListSorter : IComparer<UnityEngine.Vector3> {
		private bool invert = false;
		private Vector3ListSortType sortType = Vector3ListSortType.XYZ;
		public Vector3VariableListSorter (bool invert,Vector3ListSortType sortType){
			this.invert = invert;
			this.sortType = sortType;
		}
		/// <summary>
		/// Squared length is compared instead of length because it gives the same order without a
		/// square root.
		/// </summary>
		public int Compare(UnityEngine.Vector3 a, UnityEngine.Vector3 b){
			if(Vector3ListSortType.SquareMagnitude == sortType){
				return invert ? b.sqrMagnitude.CompareTo(a.sqrMagnitude) : a.sqrMagnitude.CompareTo(b.sqrMagnitude);
			}else{
				// All three axis results are worked out first, already reversed when invert is
				// set, so each ordering below only chooses which axis wins. Example with XYZ,
				// a=(1,2,0) and b=(1,5,0): x ties at 0, y gives -1, so a sorts first.
				int xCompare = invert ? b.x.CompareTo(a.x) : a.x.CompareTo(b.x);
				int yCompare = invert ? b.y.CompareTo(a.y) : a.y.CompareTo(b.y);
				int zCompare = invert ? b.z.CompareTo(a.z) : a.z.CompareTo(b.z);
				if(sortType == Vector3ListSortType.XYZ){
					return xCompare != 0 ? xCompare : yCompare != 0 ? yCompare : zCompare;
				}else if(Vector3ListSortType.XZY == sortType){
					return xCompare != 0 ? xCompare : zCompare != 0 ? zCompare : yCompare;
				}else if(Vector3ListSortType.YXZ == sortType){
					return yCompare != 0 ? yCompare : xCompare != 0 ? xCompare : zCompare;
				}else if(Vector3ListSortType.YZX == sortType){
					return yCompare != 0 ? yCompare : zCompare != 0 ? zCompare : xCompare;
				}else if(Vector3ListSortType.ZXY == sortType){
					return zCompare != 0 ? zCompare : xCompare != 0 ? xCompare : yCompare;
				}else if(Vector3ListSortType.ZYX == sortType){
					return zCompare != 0 ? zCompare : yCompare != 0 ? yCompare : xCompare;
				}else return 0;
			}
		}
	}
	
}//NS
