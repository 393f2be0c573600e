/*
 * Provides the value sources that schematic nodes read text and 3D vectors from. Each type derives
 * from a base type and computes its result in GetValue from the running schematic. A node can
 * therefore hold a fixed value, per-axis floats, a variable, a direction, physics gravity, a
 * random vector or data read from a stored grid. GetValue is evaluated on every call, so random
 * and scene-based types can return a different vector each time. UpdateEnumToType maps old integer
 * settings to the type names of these classes, and ToString gives a short text for each setting.
 */
using Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	namespace Schematics
	{
		//--String Types--

		// Define a string value.

		/// <summary>
		/// Defines a simple string-value.
		/// </summary>
		[EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
		public class SchematicString_ValueType : SchematicString_BaseType
		{
			/// <summary>
			/// The string value.
			/// </summary>
			[EditorHelp("Value", "The text will be used as value.", ""), EditorInfo(expandWidth = true, noHorizontal = true, isVariableField = true, hideName = true, hide = true)]
			public string value = "";

			/// <summary>
			/// Defines a simple string-value.
			/// </summary>
			public SchematicString_ValueType()
			{
			}

			/// <summary>
			/// Defines a simple string-value.
			/// </summary>
			public SchematicString_ValueType(string value)
			{
				this.value = value;
			}

			/// <summary>
			/// Equal only to another SchematicString_ValueType holding the same text, compared with
			/// the ordinal string operator; any other string type compares unequal, even one that
			/// would produce the same text.
			/// </summary>
			public override bool Equals(SchematicString_BaseType check)
			{
				if (check is SchematicString_ValueType)
					return (this.value == ((SchematicString_ValueType)check).value);
				else return false;
			}

			/// <summary>
			/// Returns the stored text as is; the schematic is not used.
			/// </summary>
			public override string GetValue(Schematic schematic)
			{
				return this.value;
			}

			/// <summary>
			/// Shows the value itself with no label, unlike the other types here, which wrap their
			/// settings in a named text.
			/// </summary>
			public override string ToString()
			{
				return this.value;
			}
		}


		//--Vector3 Types--

		/// <summary>
		/// Defines a Vector3 that can be used inside nodes.
		/// </summary>
		public abstract class SchematicVector3_BaseType : BaseTypeData
		{
			/// <summary>
			/// Returns the Vector3 value.
			/// </summary>
			/// <param name="schematic"> The active schematic. </param>
			/// <returns> The Vector3 value. </returns>
			public abstract Vector3 GetValue(Schematic schematic);

			/// <summary>
			/// Updates enum values to type.
			/// </summary>
			/// <param name="enumValue"> The old enum value. </param>
			public static string UpdateEnumToType(int enumValue)
			{
				// Each old integer maps to one type's full name, namespace included, as
				// Type.ToString returns it; the numbers must keep this order so that stored
				// settings load as the same type. Example: 3 gives the name of
				// SchematicVector3_DirectionType.
				switch (enumValue)
				{
					case 0:
						return typeof(SchematicVector3_ValueType).ToString();
					case 1:
						return typeof(SchematicVector3_SetAxisType).ToString();
					case 2:
						return typeof(SchematicVector3_Vector3VariableType).ToString();
					case 3:
						return typeof(SchematicVector3_DirectionType).ToString();
					case 4:
						return typeof(SchematicVector3_GameObjectType).ToString();
					case 5:
						return typeof(SchematicVector3_RandomInsideSphereType).ToString();
					case 6:
						return typeof(SchematicVector3_RandomOnSphereType).ToString();
					case 7:
						return typeof(SchematicVector3_RandomRotationType).ToString();
					case 8:
						return typeof(SchematicVector3_RandomRotationUniformType).ToString();
					case 9:
						return typeof(SchematicVector3_Gravity3DType).ToString();
					case 10:
						return typeof(SchematicVector3_Gravity2DType).ToString();
					case 11:
						return typeof(SchematicVector3_GridSizeType).ToString();
					case 12:
						return typeof(SchematicVector3_GridMaxIndexType).ToString();
					case 13:
						return typeof(SchematicVector3_GridObjectIndexType).ToString();
					case 14:
						return typeof(SchematicVector3_GridCellPositionType).ToString();
					case 15:
						return typeof(SchematicVector3_GridCellRotationType).ToString();
					// Any value outside 0 to 15, such as -1 or 16, falls back to the fixed value
					// type.
					default:
						return typeof(SchematicVector3_ValueType).ToString();
				}
			}
		}


		// Define a Vector3 value.

		/// <summary>
		/// Defines a simple Vector3-value.
		/// </summary>
		[EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
		public class SchematicVector3_ValueType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The Vector3 value.
			/// </summary>
			[EditorHelp("Value", "The Vector3 value that will be used.", "")]
			public Vector3 value = Vector3.zero;

			/// <summary>
			/// Defines a simple Vector3-value.
			/// </summary>
			public SchematicVector3_ValueType()
			{
			}

			/// <summary>
			/// Defines a simple Vector3-value.
			/// </summary>
			public SchematicVector3_ValueType(Vector3 value)
			{
				this.value = value;
			}

			/// <summary>
			/// Returns the stored vector unchanged and ignores the schematic; an instance made with
			/// the parameterless constructor returns Vector3.zero.
			/// </summary>
			public override Vector3 GetValue(Schematic schematic)
			{
				return this.value;
			}

			public override string ToString()
			{
				return value.ToString();
			}
		}


		// Grid Size.

		/// <summary>
		/// Defines a grid size.
		/// </summary>
		[EditorSettingInfo("Grid Size", "The size of a grid.", "", listName = "Game Object/Grid Size")]
		public class SchematicVector3_GridSizeType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The grid key.
			/// </summary>
			[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
			public SchematicString gridKey = new SchematicString();

			/// <summary>
			/// Defines a grid size.
			/// </summary>
			public SchematicVector3_GridSizeType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// The grid key is resolved against the schematic on each call, so a key taken from
				// a variable can point to a different grid each time.
				GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));

				// Returns the cell count per axis, e.g. a grid of 4 by 2 by 3 cells gives (4, 2,
				// 3); if no grid is stored under the key, the result is Vector3.zero.
				if (grid != null)
					return new Vector3(grid.LengthX, grid.LengthY, grid.LengthZ);
				else return Vector3.zero;
			}

			public override string ToString()
			{
				return "Grid Size(" + this.gridKey.ToString() + ")";
			}
		}


		// Grid Object Index.

		/// <summary>
		/// Defines the index of a grid cell (which is assigned with an object).
		/// </summary>
		[EditorSettingInfo("Grid Object Index", "The index of a grid cell assigned with a defined game object (if not found X=-1, Y=-1, Z=-1).", "", listName = "Game Object/Grid Object Index")]
		public class SchematicVector3_GridObjectIndexType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The grid key.
			/// </summary>
			[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
			public SchematicString gridKey = new SchematicString();

			/// <summary>
			/// The object in which should be looked for.
			/// </summary>
			public SchematicObjectSelection usedObject = new SchematicObjectSelection();

			/// <summary>
			/// Defines the index of a grid cell (which is assigned with an object).
			/// </summary>
			public SchematicVector3_GridObjectIndexType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));

				// If no grid is stored under the key, the not-found index (-1, -1, -1) is returned
				// and the object selection is never evaluated.
				if (grid != null)
				{
					// The objects are collected before the lookup, and the list is handed back to
					// the GameObjectLists pool only after the index has been read, so the list
					// must not be kept or used after that.
					List<GameObject> objects = this.usedObject.GetObjects(schematic);
					Vector3 index = grid.GetObjectIndex(objects);
					Maki.Pooling.GameObjectLists.Add(objects);
					return index;
				}
				else return new Vector3(-1, -1, -1);
			}

			public override string ToString()
			{
				return "Grid Object Index(" + this.gridKey.ToString() + ", " + this.usedObject.ToString() + ")";
			}
		}


		// Grid Max Index.

		/// <summary>
		/// Defines a grid's maximum index.
		/// </summary>
		[EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid.", "", listName = "Game Object/Grid Max Index")]
		public class SchematicVector3_GridMaxIndexType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The grid key.
			/// </summary>
			[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
			public SchematicString gridKey = new SchematicString();

			/// <summary>
			/// Defines a grid's maximum index.
			/// </summary>
			public SchematicVector3_GridMaxIndexType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));

				// The highest index is one less than the length on each axis because indices start
				// at 0: a 4 by 2 by 3 grid gives (3, 1, 2), and a grid with one cell per axis
				// gives (0, 0, 0), the same result as a missing grid.
				if (grid != null)
					return new Vector3(grid.LengthX - 1, grid.LengthY - 1, grid.LengthZ - 1);
				else return Vector3.zero;
			}

			public override string ToString()
			{
				return "Grid Max Index(" + this.gridKey.ToString() + ")";
			}
		}


		// Grid Cell Position.

		/// <summary>
		/// Defines a grid cell position in world space.
		/// </summary>
		[EditorSettingInfo("Grid Cell Position", "The position of a grid cell in world space.", "", listName = "Game Object/Grid Cell Position")]
		public class SchematicVector3_GridCellPositionType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The grid index.
			/// </summary>
			public SchematicGridIndex gridIndex = new SchematicGridIndex();

			/// <summary>
			/// Defines a grid cell position in world space.
			/// </summary>
			public SchematicVector3_GridCellPositionType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// The grid index selects both the grid and its cells; only the first matching cell
				// is used, even if several are selected.
				GameObjectGrid grid = this.gridIndex.GetGrid(schematic);
				if (grid != null)
				{
					GridCell cell = this.gridIndex.GetFirstCell(grid, schematic);
					// TransformPoint turns the cell's local position into world space through the
					// grid object's position, rotation and scale; e.g. a cell at (1, 0, 2) under a
					// grid at (10, 0, 0) with no rotation and unit scale gives (11, 0, 2).
					if (cell != null)
						return grid.GameObject.transform.TransformPoint(cell.Position);
				}

				// Reached when either the grid or the cell is missing, so both cases give
				// Vector3.zero.
				return Vector3.zero;
			}

			public override string ToString()
			{
				return "Grid Cell Position(" + this.gridIndex.ToString() + ")";
			}
		}


		// Grid Cell Rotation.

		/// <summary>
		/// Defines a grid cell rotation in world space.
		/// </summary>
		[EditorSettingInfo("Grid Cell Rotation", "The rotation of a grid cell in world space.", "", listName = "Game Object/Grid Cell Rotation")]
		public class SchematicVector3_GridCellRotationType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The grid index.
			/// </summary>
			public SchematicGridIndex gridIndex = new SchematicGridIndex();

			/// <summary>
			/// Defines a grid cell rotation in world space.
			/// </summary>
			public SchematicVector3_GridCellRotationType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				GameObjectGrid grid = this.gridIndex.GetGrid(schematic);
				if (grid != null)
				{
					GridCell cell = this.gridIndex.GetFirstCell(grid, schematic);
					// The world rotation is the grid's world Euler angles plus the cell's
					// rotation, added per component: e.g. (0, 90, 0) plus (0, 45, 0) gives (0,
					// 135, 0). This is plain addition of angles, not quaternion composition, so a
					// sum such as 300 plus 90 gives 390.
					if (cell != null)
						return grid.GameObject.transform.eulerAngles + cell.Rotation;
				}

				return Vector3.zero;
			}

			public override string ToString()
			{
				return "Grid Cell Rotation(" + this.gridIndex.ToString() + ")";
			}
		}


		// Set Axis.

		/// <summary>
		/// Defines a Vector3 by setting the three axes separately.
		/// </summary>
		[EditorSettingInfo("Set Axis", "Define the separate axes as individual values.", "", listName = "Value/Set Axis")]
		public class SchematicVector3_SetAxisType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The X-axis value.
			/// </summary>
			[EditorHelp("X-Axis", "The value of the vector's X-axis.", "")]
			[EditorInfo(separator = true)]
			public SchematicFloat xAxis = new SchematicFloat();

			/// <summary>
			/// The Y-axis value.
			/// </summary>
			[EditorHelp("Y-Axis", "The value of the vector's Y-axis.", "")]
			[EditorInfo(separator = true)]
			public SchematicFloat yAxis = new SchematicFloat();

			/// <summary>
			/// The Z-axis value.
			/// </summary>
			[EditorHelp("Z-Axis", "The value of the vector's Z-axis.", "")]
			[EditorInfo(separator = true)]
			public SchematicFloat zAxis = new SchematicFloat();

			/// <summary>
			/// Defines a Vector3 by setting the three axes separately.
			/// </summary>
			public SchematicVector3_SetAxisType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Each axis is evaluated separately, X then Y then Z, so three random or variable
				// floats each produce their own value.
				return new Vector3(this.xAxis.GetValue(schematic), this.yAxis.GetValue(schematic), this.zAxis.GetValue(schematic));
			}

			public override string ToString()
			{
				// E.g. axes shown as 1, 2 and 3 give (1, 2, 3).
				return "(" + this.xAxis.ToString() + ", " + this.yAxis.ToString() + ", " + this.zAxis.ToString() + ")";
			}
		}


		// Vector3 Variable.

		/// <summary>
		/// Defines a Vector3 by a Vector3 variable.
		/// </summary>
		[EditorSettingInfo("Vector3 Variable", "The value of a Vector3 variable.", "", listName = "Vector 3 Variable")]
		public class SchematicVector3_Vector3VariableType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The variable value.
			/// </summary>
			public SchematicVariableGet variable = new SchematicVariableGet();


			/// <summary>
			/// Defines a Vector3 by a Vector3 variable.
			/// </summary>
			public SchematicVector3_Vector3VariableType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Only the first handler found for the variable's origin is read; if there is
				// none, Vector3.zero is returned.
				VariableHandler handler = this.variable.GetFirstHandler(schematic);
				// The variable key is resolved at call time and passed in with the handler, so a
				// key held in a variable can select a different Vector3 on each call.
				if (handler != null)
					return this.variable.GetVector3(schematic, handler, this.variable.key.GetValue(schematic));
				else return Vector3.zero;
			}

			public override string ToString()
			{
				return this.variable.ToString();
			}
		}


		// Direction.

		/// <summary>
		/// Defines a direction.
		/// </summary>
		[EditorSettingInfo("Direction", "A direction (e.g. up).", "", listName = "Value/Direction")]
		public class SchematicVector3_DirectionType : SchematicVector3_BaseType
		{
			/// <summary>
			/// The direction type.
			/// </summary>
			[EditorHelp("Direction", "Select the direction that will be used:\n- Up: X=0, Y=1, Z=0.\n- Down: X=0, Y=-1, Z=0.\n- Forward: X=0, Y=0, Z=1.\n- Back: X=0, Y=0, Z=-1.\n- Right: X=1, Y=0, Z=0.\n- Left: X=-1, Y=0, Z=0.", "")]
			public Vector3Direction direction = Vector3Direction.Up;

			/// <summary>
			/// Defines a direction.
			/// </summary>
			public SchematicVector3_DirectionType()
			{
			}

			/// <summary>
			/// Defines a direction.
			/// </summary>
			public SchematicVector3_DirectionType(Vector3Direction direction)
			{
				this.direction = direction;
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Any enum value other than the six directions tested here gives Vector3.zero.
				if (this.direction == Vector3Direction.Up)
				{
					return Vector3.up;
				}
				else if (Vector3Direction.Down == this.direction)
				{
					return Vector3.down;
				}
				else if (Vector3Direction.Forward == this.direction)
				{
					return Vector3.forward;
				}
				else if (Vector3Direction.Back == this.direction)
				{
					return Vector3.back;
				}
				else if (Vector3Direction.Right == this.direction)
				{
					return Vector3.right;
				}
				else if (Vector3Direction.Left == this.direction)
				{
					return Vector3.left;
				}
				else return Vector3.zero;
			}

			public override string ToString()
			{
				return this.direction.ToString();
			}
		}


		// Gravity3D.

		/// <summary>
		/// Returns the 3D gravity.
		/// </summary>
		[EditorSettingInfo("Gravity 3D", "The 3D physics gravity.", "", listName = "Value/Gravity 3D")]
		public class SchematicVector3_Gravity3DType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Returns the 3D gravity.
			/// </summary>
			public SchematicVector3_Gravity3DType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Reads the current 3D physics gravity on each call, so runtime changes to
				// Physics.gravity are picked up.
				return Physics.gravity;
			}

			public override string ToString()
			{
				return "Gravity 3D";
			}
		}

		// Gravity2D.

		/// <summary>
		/// Returns the 2D gravity.
		/// </summary>
		[EditorSettingInfo("Gravity 2D", "The 2D physics gravity.", "", listName = "Value/Gravity 2D")]
		public class SchematicVector3_Gravity2DType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Returns the 2D gravity.
			/// </summary>
			public SchematicVector3_Gravity2DType()
			{
			}
			
			public override Vector3 GetValue(Schematic schematic)
			{
				// The cast to Vector3 keeps X and Y and sets Z to 0, e.g. (0, -9.81) becomes (0,
				// -9.81, 0).
				return (Vector3)Physics2D.gravity;
			}

			public override string ToString()
			{
				return "Gravity 2D";
			}
		}


		// Random.
		
		/// <summary>
		/// Defines a random point within a sphere.
		/// </summary>
		[EditorSettingInfo("Random Inside Sphere", "A random point within a sphere with radius 1.", "", listName = "Random/Inside Sphere")]
		public class SchematicVector3_RandomInsideSphereType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Defines a random point within a sphere.
			/// </summary>
			public SchematicVector3_RandomInsideSphereType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// A new point is drawn on every call, and its length is at most 1.
				return UnityEngine.Random.insideUnitSphere;
			}

			public override string ToString()
			{
				return "Random inside sphere";
			}
		}


		/// <summary>
		/// Defines a random point on the surface of a sphere.
		/// </summary>
		[EditorSettingInfo("Random On Sphere", "A random point on the surface of a sphere with radius 1.", "", listName = "Random/On Sphere")]
		public class SchematicVector3_RandomOnSphereType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Defines a random point on the surface of a sphere.
			/// </summary>
			public SchematicVector3_RandomOnSphereType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Every call gives a new direction of length 1.
				return UnityEngine.Random.onUnitSphere;
			}

			public override string ToString()
			{
				return "Random on sphere";
			}
		}


		/// <summary>
		/// Defines a random rotation.
		/// </summary>
		[EditorSettingInfo("Random Rotation", "A random rotation.", "", listName = "Random/Rotation")]
		public class SchematicVector3_RandomRotationType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Defines a random rotation.
			/// </summary>
			public SchematicVector3_RandomRotationType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Converts a random rotation to Euler angles, which Unity reports in the range 0
				// to 360 degrees per axis.
				return UnityEngine.Random.rotation.eulerAngles;
			}

			public override string ToString()
			{
				return "Random rotation";
			}
		}


		/// <summary>
		/// Defines a random rotation (uniform distribution).
		/// </summary>
		[EditorSettingInfo("Random Rotation Uniform", "A random rotation with uniform distribution.", "", listName = "Random/Rotation Uniform")]
		public class SchematicVector3_RandomRotationUniformType : SchematicVector3_BaseType
		{
			/// <summary>
			/// Defines a random rotation (uniform distribution).
			/// </summary>
			public SchematicVector3_RandomRotationUniformType()
			{
			}

			public override Vector3 GetValue(Schematic schematic)
			{
				// Works like the random rotation above, but the rotation is drawn with a uniform
				// distribution over all rotations before it is converted to Euler angles.
				return UnityEngine.Random.rotationUniform.eulerAngles;
			}

			public override string ToString()
			{
				return "Random rotation uniform";
			}
		}
	}
}
