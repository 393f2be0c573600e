/*
 * Reads one axis of a vector from the selected objects. The schematic supplies a list of objects,
 * and TransformVector3 picks the position, rotation or scale value along axisType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Game Object", "The axis of a game object's position, rotation or scale Vector3.", "", listName="Game Object/Game Object")]
	public class SchematicFloat_GameObjectType : SchematicFloat_BaseType
	{
		[EditorHelp("Axis", "Select the axis that will be used.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public TransformVector3 transformValue = new TransformVector3();
		
		public SchematicFloat_GameObjectType(){}
		
		public override float GetValue(Schematic schematic)
		{
			List<GameObject> since = this.usedObject.GetObjects(schematic);
			float result = this.transformValue.GetAxisValue(since, this.axisType);
			// The list from GetObjects goes back to the pooled list store only after the axis
			// value is read. It must not be touched after this line.
			Maki.Pooling.GameObjectLists.Add(since);
			return result;
		}
		
		public override string ToString()
		{
			return this.usedObject + "(" + this.transformValue + ")." + this.axisType;
		}
	}
}
