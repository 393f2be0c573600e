/*
 * Gives the radius of one object selected from the schematic, as computed by
 * TransformHelper.GetRadius.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Radius", "The radius of a game object ('Radius' component, NavMesh agent or collider bounds).", "", listName="Game Object/Radius")]
	public class SchematicFloat_RadiusType : SchematicFloat_BaseType
	{
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public SchematicFloat_RadiusType(){}
		public override float GetValue(Schematic schematic)
		{
			// The object is resolved on each call. How a null object is handled is left to
			// GetRadius.
			return Makinom.TransformHelper.GetRadius(this.usedObject.GetObject(schematic));
		}
		
		public override string ToString()
		{
			return "Radius(" + this.usedObject + ")";
		}
	}
}
