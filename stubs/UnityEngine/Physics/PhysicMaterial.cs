// Stand-in for Unity's PhysicMaterial and PhysicsMaterial2D (UnityEngine): named assets that the data refers to; no friction or bounce is simulated.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D()
		{
		}

		public PhysicsMaterial2D(string name)
		{
			this.name = name;
		}
	}
}
