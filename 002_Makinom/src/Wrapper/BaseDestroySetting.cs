/*
 * Sends game object destruction through a chosen strategy. The Unity variant calls
 * GameObject.Destroy directly. The custom variant looks up two static methods by class and method
 * name when first needed and calls them through reflection. When a custom call throws, or no
 * custom method can be resolved, GameObject.Destroy runs with the same arguments instead, and a
 * thrown exception is logged as a warning. Resolved MethodInfo objects are kept in private fields
 * and reused on later calls.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Makinom.Wrapper
{
    /// <summary>
    /// A class to destroy game objects. Use this class if you want to use custom game object removal.
    /// </summary>
    public abstract class BaseDestroySetting : BaseTypeData
    {
        /// <summary>
        /// Destroys a game object.
        /// </summary>
        public abstract void Destroy(GameObject gameObject);
        /// <summary>
        /// Destroys a game object after a certain amount of time.
        /// </summary>
        public abstract void Destroy(GameObject gameObject, float time);
    }

    /// <summary>
    /// Use your own game object destruction.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for destroying game objects.")]
    public class CustomDestroySetting : BaseDestroySetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the destroy functions.")]
        [EditorInfo(expandWidth = true)]
        public string className = "";
        [EditorHelp("Destroy Function", "The name of the static function that is used to destroy a game object.\nRequires a 'GameObject' (the object that should be destroyed) as the parameter.\n\npublic static void Destroy(GameObject gameObject)")]
        [EditorInfo(expandWidth = true)]
        public string functionName = "";
        [EditorHelp("Destroy Function 2", "The name of the static function that is used to destroy a game object.\nRequires a 'GameObject' (the object that should be destroyed) and a 'float' (the time until the object is destroyed) as parameters.\n\npublic static void Destroy(GameObject gameObject, float time)")]
        [EditorInfo(expandWidth = true)]
        public string functionName2 = "";

        /// <summary>
        /// Null means not resolved yet or not found; while it stays null, each Destroy call enters
        /// Init again.
        /// </summary>
        private MethodInfo function = null;
        private MethodInfo function2 = null;

        private void Init()
        {
            // Both methods are resolved together, and only while the first one is still missing.
            if (this.function == null)
            {
                Type type = Maki.Core.TypeHandler.GetType(className);
                if (type != null)
                {
                    object outputObj = null;
                    // outputType is passed by ref and can be changed by the lookup, so it is reset
                    // to the class type before the second lookup.
                    Type outputType = type;
                    // The parameter type array selects the signature: one GameObject here,
                    // GameObject plus float for the second method.
                    this.function = Maki.Core.TypeHandler.GetMethod(functionName, new Type[] { typeof(GameObject) }, ref outputObj, ref outputType);
                    outputType = type;
                    this.function2 = Maki.Core.TypeHandler.GetMethod(functionName2, new Type[] { typeof(GameObject), typeof(float) }, ref outputObj, ref outputType);
                }
            }
        }

        public override void Destroy(GameObject gameObject)
        {
            if (this.function == null)
            {
                Init();
            }
            if (this.function != null)
            {
                try
                {
                    // A null target invokes the method as static; the argument array must match
                    // the resolved parameters.
                    this.function.Invoke(null, new object[1] { gameObject });
                }
                catch (Exception e)
                {
                    // Any exception, including one thrown inside the custom method and wrapped by
                    // reflection, is logged, and Unity's destroy runs so the object is still
                    // removed.
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                    GameObject.Destroy(gameObject);
                }
            }
            else
            {
                // With no resolved method, Unity's destruction is used.
                GameObject.Destroy(gameObject);
            }
        }

        public override void Destroy(GameObject gameObject, float time)
        {
            if (this.function2 == null)
            {
                Init();
            }
            if (this.function2 != null)
            {
                try
                {
                    // The delay is boxed into the argument array, so the custom method gets the
                    // same time Unity would.
                    this.function2.Invoke(null, new object[2] { gameObject, time });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName2 + "\n" + e.Message + "\n" + e.StackTrace);
                    GameObject.Destroy(gameObject, time);
                }
            }
            else
            {
                GameObject.Destroy(gameObject, time);
            }
        }
    }

    /// <summary>
    /// Use Unity's game object destruction.
    /// </summary>
    [EditorSettingInfo("Unity", "Uses Unity's game object destruction (GameObject.Destroy).")]
    public class UnityDestroySetting : BaseDestroySetting
    {
        public override void Destroy(GameObject gameObject)
        {
            // Plain call to Unity's GameObject.Destroy with no extra handling.
            GameObject.Destroy(gameObject);
        }
        public override void Destroy(GameObject gameObject, float time)
        {
            GameObject.Destroy(gameObject, time);
        }
    }
}
