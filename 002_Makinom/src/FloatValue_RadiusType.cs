/*
 * Returns the radius that TransformHelper.GetRadius computes for the single game object selected
 * for the call.
 */
using UnityEngine;

namespace Makinom
{
	// Radius.
	// The radius bounds of a game object.

	[EditorSettingInfo("Radius", "The radius of a game object ('Radius' component, NavMesh agent or collider bounds).", "", listName = "Game Object/Radius")]
	public class FloatValue_RadiusType : FloatValue_BaseType
	{
		public GameObjectSelection usedObject = new GameObjectSelection();
		
		// Constructors.
		
		public FloatValue_RadiusType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// No null check is made here; whatever GetObject returns, null included, goes straight
			// to GetRadius.
			return TransformHelper.GetRadius(usedObject.GetObject(call));
		}
		
		public override string ToString()
		{
			return "Radius(" + usedObject + ")";
		}
	}
}
