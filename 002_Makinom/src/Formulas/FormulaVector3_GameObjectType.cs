/*
 * Reads a position, rotation or scale from the objects picked by usedObject, and transformValue
 * chooses the transform property and turns the list of objects into one vector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 game object type.
	/// </summary>
	[EditorSettingInfo("Game Object", "The position, rotation or scale of a game object.", "", listName = "Game Object/Game Object")]
	public class FormulaVector3_GameObjectType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets or sets the used object.
		/// </summary>
		public FormulaObjectSelection usedObject = new FormulaObjectSelection();
		
		/// <summary>
		/// Gets or sets the object type.
		/// </summary>
		public TransformVector3 transformValue = new TransformVector3();
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			List<GameObject> objects = this.usedObject.GetObjects(call);
			Vector3 vector3 = this.transformValue.GetValue(objects);
			// The object list goes back to the game object list pool once the vector is computed;
			// Vector3 is a struct, so the returned value does not refer to the list.
			Maki.Pooling.GameObjectLists.Add(objects);
			return vector3;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return this.usedObject + "(" + this.transformValue + ")";
		}
		#endregion
	}
}
