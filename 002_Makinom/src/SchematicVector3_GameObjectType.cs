/*
 * Reads a position, rotation or scale from game objects chosen in a schematic and returns it as a
 * Vector3.
 */
using Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	namespace Schematics
	{
		//--Vector3 Types--

		/// <summary>
		/// Returns the position, rotation or scale of a game object.
		/// </summary>
		[EditorSettingInfo("Game Object", "The position, rotation or scale of a game object.", "", listName = "Game Object/Game Object")]
		public class SchematicVector3_GameObjectType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The used game object.
			/// </summary>
			public SchematicObjectSelection usedObject = new SchematicObjectSelection();

			/// <summary>
			/// The transformation value.
			/// </summary>
			public TransformVector3 transformValue = new TransformVector3();


			/// <summary>
			/// Returns the position, rotation or scale of a game object.
			/// </summary>
			public SchematicVector3_GameObjectType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// The selected objects are collected on each call and TransformVector3 reads the
				// vector from them. The list goes back to the GameObjectLists pool only after the
				// value has been taken, so it must not be kept.
				List<GameObject> list = this.usedObject.GetObjects(schematic);
				Vector3 value = this.transformValue.GetValue(list);
				Maki.Pooling.GameObjectLists.Add(list);
				return value;
			}

			public override string ToString()
			{
				return this.usedObject + "(" + this.transformValue + ")";
			}
		}
	}
}
