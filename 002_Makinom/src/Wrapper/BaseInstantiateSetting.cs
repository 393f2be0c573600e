/*
 * Creates game objects through a chosen strategy. The Unity variant calls GameObject.Instantiate.
 * The custom variant looks up two static methods by class and method name on first use and invokes
 * them through reflection. The custom result is used only if it is a GameObject. A null or other
 * return value, a thrown exception (logged as a warning) or an unresolved method all lead to
 * GameObject.Instantiate with the same arguments.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Makinom.Wrapper
{
    /// <summary>
    /// A class to instantiate new game objects. Use this class if you want to use custom game object creation.
    /// </summary>
    public abstract class BaseInstantiateSetting : BaseTypeData
    {
        /// <summary>
        /// Instantiates a game object.
        /// </summary>
        public abstract GameObject Instantiate(GameObject prefab);
        /// <summary>
        /// Instantiates a game object with a certain position and rotation.
        /// </summary>
        public abstract GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation);
    }

    /// <summary>
    /// Use your own game object instantiation.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for instantiating game objects.")]
    public class CustomInstantiateSetting : BaseInstantiateSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the instantiation functions.")]
        [EditorInfo(expandWidth = true)]
        public string className = "";
        [EditorHelp("Instantiate Function", "The name of the static function that is used to instantiate a game object.\nRequires a 'GameObject' (the prefab) as the parameter.\nRequires to return a 'GameObject' type.\n\npublic static GameObject Instantiate(GameObject prefab)")]
        [EditorInfo(expandWidth = true)]
        public string functionName = "";
        [EditorHelp("Instantiate Function 2", "The name of the static function that is used to instantiate a game object.\nRequires a 'GameObject' (the prefab), a 'Vector3' (position) and a 'Quaternion' (rotation) as parameters.\nRequires to return a 'GameObject' type.\n\npublic static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)")]
        [EditorInfo(expandWidth = true)]
        public string functionName2 = "";

        /// <summary>
        /// Null until resolved; while function stays null, each call enters Init and tries the
        /// lookups again.
        /// </summary>
        private MethodInfo function = null;
        private MethodInfo function2 = null;

        private void Init()
        {
            if (this.function == null)
            {
                Type type = Maki.Core.TypeHandler.GetType(className);
                if (type != null)
                {
                    object outputObj = null;
                    // outputType is passed by ref; resetting it before the second lookup keeps the
                    // second search on the configured class.
                    Type outputType = type;
                    this.function = Maki.Core.TypeHandler.GetMethod(functionName, new Type[] { typeof(GameObject) }, ref outputObj, ref outputType);
                    outputType = type;
                    // Asks for a method taking (GameObject, Vector3, Quaternion).
                    this.function2 = Maki.Core.TypeHandler.GetMethod(functionName2, new Type[] { typeof(GameObject), typeof(Vector3), typeof(Quaternion) }, ref outputObj, ref outputType);
                }
            }
        }

        public override GameObject Instantiate(GameObject prefab)
        {
            if (this.function == null)
            {
                Init();
            }
            if (this.function != null)
            {
                try
                {
                    // A null target calls the method as static.
                    object obj = this.function.Invoke(null, new object[1] { prefab });
                    // The 'is' test is also false for null, so a custom function that returns null
                    // leads to Unity instantiation below.
                    if (obj is GameObject)
                    {
                        return (GameObject)obj;
                    }
                }
                catch (Exception e)
                {
                    // Only logged; execution continues after the catch to the Unity fallback.
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }
            // Reached on every path where the custom method did not return a GameObject.
            return GameObject.Instantiate(prefab);
        }

        public override GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (this.function2 == null)
            {
                Init();
            }
            if (this.function2 != null)
            {
                try
                {
                    // Vector3 and Quaternion are structs and are boxed into the argument array.
                    object obj = this.function2.Invoke(null, new object[3] { prefab, position, rotation });
                    if (obj is GameObject)
                    {
                        return (GameObject)obj;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName2 + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }
            // The fallback uses the same prefab, position and rotation.
            return GameObject.Instantiate(prefab, position, rotation);
        }
    }

    /// <summary>
    /// Use Unity's game object instantiation.
    /// </summary>
    [EditorSettingInfo("Unity", "Uses Unity's game object instantiation (GameObject.Intantiate).")]
    public class UnityInstantiateSetting : BaseInstantiateSetting
    {
        public override GameObject Instantiate(GameObject prefab)
        {
            // Direct Unity call; callers receive the clone it returns.
            return GameObject.Instantiate(prefab);
        }
        public override GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return GameObject.Instantiate(prefab, position, rotation);
        }
    }
}
