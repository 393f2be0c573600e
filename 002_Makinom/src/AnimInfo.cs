/*
 * A small value describing one animation: its system, its name and its length. Equality compares
 * the name and the length but not the system, so two infos from different systems with the same
 * name and length are equal.
 */
using UnityEngine;

namespace Makinom
{
    public struct AnimInfo
    {
        public AnimationSystem systemType;
        public string name;
        public float length;

        public AnimInfo (AnimationSystem systemType, string name, float length)
        {
            this.systemType = systemType;
            this.name = name;
            this.length = length;
        }

        public static AnimInfo None
        {
            get {
                return new AnimInfo (AnimationSystem.Legacy, "", 0);
            }
        }

        public static bool operator == (AnimInfo a1, AnimInfo a2)
        {
            return a1.name == a2.name && a1.length == a2.length;
        }

        public static bool operator != (AnimInfo a1, AnimInfo a2)
        {
            return a1.name != a2.name || a1.length != a2.length;
        }

		/// <summary>
		/// A null or non-AnimInfo argument makes the cast throw, and the exception is caught, so
		/// false is returned instead.
		/// </summary>
		public override bool Equals (object o)
		{
			try
			{
				return (this == (AnimInfo)o);
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Every value gets the same hash. This stays consistent with the equality operators, but
		/// all instances fall into one bucket of a hash-based collection.
		/// </summary>
		public override int GetHashCode ()
		{
			return 0;
		}
    }
}
