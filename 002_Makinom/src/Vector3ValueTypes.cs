/*
 * Each type here produces a Vector3 from one source a designer picks: a fixed or per-axis value, a
 * Vector3 variable, a world direction, an object transform, physics gravity, grid size, index,
 * cell position or rotation, or a random point or rotation. All types derive from
 * Vector3Value_BaseType and answer GetValue(DataCall) on every call, so random and scene-based
 * sources give a new result each time. Sources that can't resolve their grid, cell or handler
 * return Vector3.zero, the grid object index -1 on each axis. UpdateEnumToType maps a stored integer to the full type name of the
 * matching class. Types that borrow game object lists from Pooling copy their result into a local
 * before handing the list back.
 */
using static Makinom.Maki;
using Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Common base for every Vector3 source, so callers can hold any of them and call GetValue
    /// without knowing which one was picked.
    /// </summary>
    public abstract class Vector3Value_BaseType : BaseTypeData
    {
        public abstract Vector3 GetValue(DataCall call);

        /// <summary>
        /// Maps integers 0 to 15 to a type name given by Type.ToString, which includes the
        /// namespace; for example 9 gives the name of Vector3Value_Gravity3DType.
        /// </summary>
        public static string UpdateEnumToType(int enumValue)
        {
            if (enumValue == 0)
            {
                return typeof(Vector3Value_ValueType).ToString();
            }
            else if (enumValue == 1)
            {
                return typeof(Vector3Value_SetAxisType).ToString();
            }
            else if (enumValue == 2)
            {
                return typeof(Vector3Value_Vector3VariableType).ToString();
            }
            else if (enumValue == 3)
            {
                return typeof(Vector3Value_DirectionType).ToString();
            }
            else if (enumValue == 4)
            {
                return typeof(Vector3Value_GameObjectType).ToString();
            }
            else if (enumValue == 5)
            {
                return typeof(Vector3Value_RandomInsideSphereType).ToString();
            }
            else if (enumValue == 6)
            {
                return typeof(Vector3Value_RandomOnSphereType).ToString();
            }
            else if (enumValue == 7)
            {
                return typeof(Vector3Value_RandomRotationType).ToString();
            }
            else if (enumValue == 8)
            {
                return typeof(Vector3Value_RandomRotationUniformType).ToString();
            }
            else if (enumValue == 9)
            {
                return typeof(Vector3Value_Gravity3DType).ToString();
            }
            else if (enumValue == 10)
            {
                return typeof(Vector3Value_Gravity2DType).ToString();
            }
            else if (enumValue == 11)
            {
                return typeof(Vector3Value_GridSizeType).ToString();
            }
            else if (enumValue == 12)
            {
                return typeof(Vector3Value_GridMaxIndexType).ToString();
            }
            else if (enumValue == 13)
            {
                return typeof(Vector3Value_GridObjectIndexType).ToString();
            }
            else if (enumValue == 14)
            {
                return typeof(Vector3Value_GridCellPositionType).ToString();
            }
            else if (enumValue == 15)
            {
                return typeof(Vector3Value_GridCellRotationType).ToString();
            }
            // Negative values and values above 15 fall back to the fixed-value type.
            return typeof(Vector3Value_ValueType).ToString();
        }
    }
    #region Direction
    /// <summary>
    /// Returns one of Unity's unit axis vectors; e.g. Left gives (-1, 0, 0).
    /// </summary>
    [EditorSettingInfo("Direction", "A direction (e.g. up).", "", listName = "Value/Direction")]
    public class Vector3Value_DirectionType : Vector3Value_BaseType
    {
        [EditorHelp("Direction", "Select the direction that will be used:\n- Up: X=0, Y=1, Z=0.\n- Down: X=0, Y=-1, Z=0.\n- Forward: X=0, Y=0, Z=1.\n- Back: X=0, Y=0, Z=-1.\n- Right: X=1, Y=0, Z=0.\n- Left: X=-1, Y=0, Z=0.", "")]
        public Vector3Direction direction = Vector3Direction.Up;

        public override Vector3 GetValue(DataCall call)
        {
            if (direction == Vector3Direction.Up)
            {
                return Vector3.up;
            }
            else if (Vector3Direction.Down == direction)
            {
                return Vector3.down;
            }
            else if (Vector3Direction.Forward == direction)
            {
                return Vector3.forward;
            }
            else if (Vector3Direction.Back == direction)
            {
                return Vector3.back;
            }
            else if (Vector3Direction.Right == direction)
            {
                return Vector3.right;
            }
            else if (Vector3Direction.Left == direction)
            {
                return Vector3.left;
            }
            // Reached only by an enum value not matched above, which gives a zero vector instead
            // of a direction.
            return Vector3.zero;
        }

        public override string ToString()
        {
            return direction.ToString();
        }
    }
    #endregion
    #region GameObject
    /// <summary>
    /// Reads a position, rotation or scale through TransformVector3 from all objects the selection
    /// returns.
    /// </summary>
    [EditorSettingInfo("Game Object", "The position, rotation or scale of a game object.", "", listName = "Game Object/Game Object")]
    public class Vector3Value_GameObjectType : Vector3Value_BaseType
    {
        public GameObjectSelection usedObject = new GameObjectSelection();
        public TransformVector3 transformValue = new TransformVector3();

        /// <summary>
        /// When the data holds an int "usedObject" entry, the selection is rebuilt from it; a
        /// SelectedData type gets a Global BaseSelectedData keyed by the stored "objectKey" string.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<int>("usedObject"))
            {
                usedObject = new GameObjectSelection();
                data.Get<GameObjectType>("usedObject", ref usedObject.type);
                if (GameObjectType.SelectedData == usedObject.type)
                {
                    string objectKey = "";
                    data.Get<string>("objectKey", ref objectKey);
                    usedObject.selectedData = new BaseSelectedData();
                    usedObject.selectedData.origin = SelectedDataOriginSimple.Global;
                    usedObject.selectedData.key = new StringValue(objectKey);
                }
            }
        }

        public override Vector3 GetValue(DataCall call)
        {
            // The object list comes from a pool, so the result is computed first and the list is
            // handed back afterwards; the list must not be used after the Add.
            List<GameObject> gameObjects = usedObject.GetObjects(call);
            Vector3 returnValue = transformValue.GetValue(gameObjects);
            Pooling.GameObjectLists.Add(gameObjects);
            return returnValue;
        }

        public override string ToString()
        {
            return usedObject.ToString() + "(" + transformValue.ToString() + ")";
        }
    }
    #endregion
    #region Gravity 2D
    /// <summary>
    /// Physics2D.gravity is a Vector2, and its implicit conversion gives a Vector3 with Z set to 0.
    /// </summary>
    [EditorSettingInfo("Gravity 2D", "The 2D physics gravity.", "", listName = "Value/Gravity 2D")]
    public class Vector3Value_Gravity2DType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return Physics2D.gravity;
        }

        public override string ToString()
        {
            return "Gravity 2D";
        }
    }
    #endregion
    #region Gravity 3D
    /// <summary>
    /// Returns the current 3D physics gravity, so runtime changes to Physics.gravity are picked up
    /// on the next call.
    /// </summary>
    [EditorSettingInfo("Gravity 3D", "The 3D physics gravity.", "", listName = "Value/Gravity 3D")]
    public class Vector3Value_Gravity3DType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return Physics.gravity;
        }

        public override string ToString()
        {
            return "Gravity 3D";
        }
    }
    #endregion
    #region Grid Cell Position
    /// <summary>
    /// Gives the world position of the first cell that gridIndex selects, or zero when no grid or
    /// cell is found.
    /// </summary>
    [EditorSettingInfo("Grid Cell Position", "The position of a grid cell in world space.", "", listName = "Game Object/Grid Cell Position")]
    public class Vector3Value_GridCellPositionType : Vector3Value_BaseType
    {
        public GridIndex gridIndex = new GridIndex();

        public override Vector3 GetValue(DataCall call)
        {
            GameObjectGrid gameObjectGrid = gridIndex.GetGrid(call);
            if (gameObjectGrid != null)
            {
                GridCell gridCell = gridIndex.GetFirstCell(gameObjectGrid, call);
                if (gridCell != null)
                {
                    // TransformPoint applies the grid object's position, rotation and scale; an
                    // unrotated, unscaled grid at (10,0,0) turns a cell position of (2,0,1) into
                    // (12,0,1).
                    return gameObjectGrid.GameObject.transform.TransformPoint(gridCell.Position);
                }
            }
            return Vector3.zero;
        }

        public override string ToString()
        {
            return "Grid Cell Position(" + gridIndex.ToString() + ")";
        }
    }
    #endregion
    #region Grid Cell Rotation
    /// <summary>
    /// Combines the grid object's world Euler angles with the first selected cell's own rotation.
    /// </summary>
    [EditorSettingInfo("Grid Cell Rotation", "The rotation of a grid cell in world space.", "", listName = "Game Object/Grid Cell Rotation")]
    public class Vector3Value_GridCellRotationType : Vector3Value_BaseType
    {
        public GridIndex gridIndex = new GridIndex();

        public override Vector3 GetValue(DataCall call)
        {
            GameObjectGrid gameObjectGrid = gridIndex.GetGrid(call);
            if (gameObjectGrid != null)
            {
                GridCell gridCell = gridIndex.GetFirstCell(gameObjectGrid, call);
                if (gridCell != null)
                {
                    // The angles are added per axis without wrapping: (0,300,0) plus (0,90,0)
                    // gives (0,390,0), which Unity treats the same as (0,30,0).
                    return gameObjectGrid.GameObject.transform.eulerAngles + gridCell.Rotation;
                }
            }
            return Vector3.zero;
        }

        public override string ToString()
        {
            return "Grid Cell Rotation(" + gridIndex.ToString() + ")";
        }
    }
    #endregion
    #region Grid Max Index
    /// <summary>
    /// Highest valid index on each axis of the grid stored under the key.
    /// </summary>
    [EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid.", "", listName = "Game Object/Grid Max Index")]
    public class Vector3Value_GridMaxIndexType : Vector3Value_BaseType
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue gridKey = new StringValue();

        public override Vector3 GetValue(DataCall call)
        {
            GameObjectGrid gameObjectGrid = Game.GetGrid(gridKey.GetValue(call));
            if (gameObjectGrid != null)
            {
                // Each length minus one: a 4 by 1 by 3 grid gives (3,0,2); an axis of length 0
                // gives -1.
                return new Vector3(gameObjectGrid.LengthX - 1, gameObjectGrid.LengthY - 1, gameObjectGrid.LengthZ -1);
            }
            // An unknown key gives zero, which is also the answer for a grid of length 1 on every
            // axis.
            return Vector3.zero;
        }

        public override string ToString()
        {
            return "Grid Max Index(" + gridKey.ToString() + ")";
        }
    }
    #endregion
    #region Grid Object Index
    /// <summary>
    /// Looks up the grid under the key and asks it for the cell index of the selected objects.
    /// </summary>
    [EditorSettingInfo("Grid Object Index", "The index of a grid cell assigned with a defined game object (if not found X=-1, Y=-1, Z=-1).", "", listName = "Game Object/Grid Object Index")]
    public class Vector3Value_GridObjectIndexType : Vector3Value_BaseType
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue gridKey = new StringValue();
        public GameObjectSelection usedObject = new GameObjectSelection();

        public override Vector3 GetValue(DataCall call)
        {
            // With no grid under the key this returns the not-found index, -1 on each axis.
            GameObjectGrid gameObjectGrid = Game.GetGrid(gridKey.GetValue(call));
            if (gameObjectGrid != null)
            {
                // The pooled list is handed back only after GetObjectIndex has produced its
                // result.
                List<GameObject> gameObjects = usedObject.GetObjects(call);
                Vector3 returnValue = gameObjectGrid.GetObjectIndex(gameObjects);
                Pooling.GameObjectLists.Add(gameObjects);
                return returnValue;
            }
            return new Vector3(-1, -1, -1);
        }

        public override string ToString()
        {
            return "Grid Object Index(" + gridKey.ToString() + ", "+usedObject.ToString()+")";
        }
    }
    #endregion
    #region Grid Size
    /// <summary>
    /// Returns the grid's length on each axis as floats, e.g. (4,1,3), or zero for an unknown key.
    /// </summary>
    [EditorSettingInfo("Grid Size", "The size of a grid.", "", listName = "Game Object/Grid Size")]
    public class Vector3Value_GridSizeType : Vector3Value_BaseType
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue gridKey = new StringValue();

        public override Vector3 GetValue(DataCall call)
        {
            GameObjectGrid gameObjectGrid = Game.GetGrid(gridKey.GetValue(call));
            if (gameObjectGrid != null)
            {
                return new Vector3(gameObjectGrid.LengthX, gameObjectGrid.LengthY, gameObjectGrid.LengthZ);
            }
            return Vector3.zero;
        }

        public override string ToString()
        {
            return "Grid Size(" + gridKey.ToString() + ")";
        }
    }
    #endregion
    #region Random Inside Sphere
    /// <summary>
    /// Unity's insideUnitSphere gives a point whose length is at most 1, new on every call.
    /// </summary>
    [EditorSettingInfo("Random Inside Sphere", "A random point within a sphere with radius 1.", "", listName = "Random/Inside Sphere")]
    public class Vector3Value_RandomInsideSphereType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return UnityEngine.Random.insideUnitSphere;
        }

        public override string ToString()
        {
            return "Random inside sphere";
        }
    }
    #endregion
    #region Random On Sphere
    /// <summary>
    /// Unity's onUnitSphere gives a point of length 1, new on every call.
    /// </summary>
    [EditorSettingInfo("Random On Sphere", "A random point on the surface of a sphere with radius 1.", "", listName = "Random/On Sphere")]
    public class Vector3Value_RandomOnSphereType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return UnityEngine.Random.onUnitSphere;
        }

        public override string ToString()
        {
            return "Random on sphere";
        }
    }
    #endregion
    #region Random Rotation
    /// <summary>
    /// The random quaternion is turned into Euler angles, each in the range 0 to 360 degrees.
    /// </summary>
    [EditorSettingInfo("Random Rotation", "A random rotation.", "", listName = "Random/Rotation")]
    public class Vector3Value_RandomRotationType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return UnityEngine.Random.rotation.eulerAngles;
        }

        public override string ToString()
        {
            return "Random rotation";
        }
    }
    #endregion
    #region Random Rotation Uniform
    /// <summary>
    /// Same conversion to Euler angles, but Unity's rotationUniform samples rotations evenly.
    /// </summary>
    [EditorSettingInfo("Random Rotation Uniform", "A random rotation with uniform distribution.", "", listName = "Random/Rotation Uniform")]
    public class Vector3Value_RandomRotationUniformType : Vector3Value_BaseType
    {
        public override Vector3 GetValue(DataCall call)
        {
            return UnityEngine.Random.rotationUniform.eulerAngles;
        }

        public override string ToString()
        {
            return "Random rotation uniform";
        }
    }
    #endregion
    #region Set Axis
    /// <summary>
    /// Builds the vector from three separate float sources, each evaluated once per call.
    /// </summary>
    [EditorSettingInfo("Set Axis", "Define the separate axes as individual values.", "", listName = "Value/Set Axis")]
    public class Vector3Value_SetAxisType : Vector3Value_BaseType
    {
        [EditorHelp("X-Axis", "The value of the vector's X-axis.", "")]
        [EditorInfo(separator = true)]
        public FloatValue xAxis = new FloatValue();
        [EditorHelp("Y-Axis", "The value of the vector's Y-axis.", "")]
        [EditorInfo(separator = true)]
        public FloatValue yAxis = new FloatValue();
        [EditorHelp("Z-Axis", "The value of the vector's Z-axis.", "")]
        [EditorInfo(separator = true)]
        public FloatValue zAxis = new FloatValue();

        public override Vector3 GetValue(DataCall call)
        {
            // C# evaluates the arguments left to right, so X, Y and Z are resolved in that order,
            // which matters when the FloatValues are random or have side effects.
            return new Vector3(xAxis.GetValue(call), yAxis.GetValue(call), zAxis.GetValue(call));
        }

        public override string ToString()
        {
            return "(" + xAxis.ToString() + "," + yAxis.ToString() + "," + zAxis.ToString() + ")";
        }
    }
    #endregion
    #region Value
    [EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
    public class Vector3Value_ValueType : Vector3Value_BaseType
    {
        [EditorHelp("Value", "The Vector3 value that will be used.", "")]
        public Vector3 value = Vector3.zero;

        public Vector3Value_ValueType() { }

        /// <summary>
        /// Lets code build a fixed vector directly; the parameterless constructor keeps
        /// Vector3.zero.
        /// </summary>
        public Vector3Value_ValueType(Vector3 value)
        {
            this.value = value;
        }

        public override Vector3 GetValue(DataCall call)
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
    #endregion
    #region Vector3 Variable
    /// <summary>
    /// Reads a Vector3 variable through BaseVariableGet from the first handler it finds.
    /// </summary>
    [EditorSettingInfo("Vector3 Variable", "The value of a Vector3 variable.", "", listName = "Vector 3 Variable")]
    public class Vector3Value_Vector3VariableType : Vector3Value_BaseType
    {
        public BaseVariableGet variable = new BaseVariableGet();

        /// <summary>
        /// A string "variableKey" entry replaces the whole BaseVariableGet with a new one keyed by
        /// that string; any other variable settings fall back to their defaults.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<string>("variableKey"))
            {
                string key = "";
                data.Get<string>("variableKey", ref key);
                variable = new BaseVariableGet();
                variable.key = new StringValue(key); 
            }
        }

        public override Vector3 GetValue(DataCall call)
        {
            // Without a handler the result is zero and the key is never evaluated.
            VariableHandler variableHandler = variable.GetFirstHandler(call);
            if (variableHandler != null)
            {
                // The key is evaluated again here for the lookup, after the handler has been
                // chosen.
                return variable.GetVector3(call, variableHandler, variable.key.GetValue(call));
            }
            return Vector3.zero;
        }

        public override string ToString()
        {
            return variable.ToString();
        }
    }
    #endregion
}
