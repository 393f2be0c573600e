// Stand-in for Unity's TrackedReference (UnityEngine): base of engine-owned handles such as AnimationState, compared by reference like Unity's.
namespace UnityEngine
{
	public class TrackedReference
	{
		protected TrackedReference()
		{
		}

		public override bool Equals(object o)
		{
			return object.ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static implicit operator bool(TrackedReference exists)
		{
			return (object)exists != null;
		}
	}
}
