/*
 * Defines the radius of a game object (e.g. used by distance checks that subtract the objects'
 * radius), instead of the size determined from its colliders or renderers. The set up radius
 * value is read once when first needed; schematics can change the radius at runtime and reset it
 * to the set up value again. A component added by a schematic is removed when reset.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Radius")]
	public class RadiusComponent : MonoBehaviour
	{
		/// <summary>
		/// The set up radius of the game object.
		/// </summary>
		public FloatValue radius = new FloatValue(1);

		private bool schematicAdded = false;

		private bool radiusSet = false;

		private float currentRadius = 0;

		/// <summary>
		/// The component was added by a schematic (i.e. it has no set up radius).
		/// </summary>
		public bool SchematicAdded
		{
			get { return schematicAdded; }
			set { schematicAdded = value; }
		}

		/// <summary>
		/// The current radius: the set up value until changed.
		/// </summary>
		public float Radius
		{
			get
			{
				if (!radiusSet)
				{
					currentRadius = radius != null ? radius.GetValue(new DataCall(gameObject)) : 0;
					radiusSet = true;
				}
				return currentRadius;
			}
			set
			{
				currentRadius = value;
				radiusSet = true;
			}
		}

		/// <summary>
		/// Resets the radius to the set up value, or removes the component if a schematic added it.
		/// </summary>
		public void ResetRadius()
		{
			radiusSet = false;
			if (schematicAdded)
			{
				UnityEngine.Object.Destroy(this);
			}
		}
	}
}
