/*
 * Routes scene loading through a chosen strategy. The Unity variant calls SceneManager.LoadScene
 * and LoadSceneAsync directly. The custom variant looks up two static methods by class and method
 * name on first use and calls them through reflection. Both methods take a scene name and a
 * LoadSceneMode. When a custom call throws, the exception is logged as a warning and the matching
 * SceneManager method runs with the same arguments.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Reflection;

namespace Makinom.Wrapper
{
    /// <summary>
    /// A class to load scenes. Use this class if you want to use custom scene loading.
    /// </summary>
    public abstract class BaseLoadSceneSetting : BaseTypeData
    {
        /// <summary>
        /// Loads a scene.
        /// </summary>
        public abstract void LoadScene(string sceneName, LoadSceneMode mode);
        /// <summary>
        /// Loads a scene asynchronously.
        /// </summary>
        public abstract void LoadSceneAsync(string sceneName, LoadSceneMode mode);
    }

    /// <summary>
    /// Use your own scene loading.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for loading scenes.")]
    public class CustomLoadSceneSetting : BaseLoadSceneSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the destroy functions.")]
        [EditorInfo(expandWidth = true)]
        public string className = "";
        [EditorHelp("Load Scene Function", "The name of the static function that is used to load a scene.\nRequires a 'string' (scene name) and a 'LoadSceneMode' as parameters.\n\npublic static void LoadScene(string sceneName, LoadSceneMode mode)")]
        [EditorInfo(expandWidth = true)]
        public string functionName = "";
        [EditorHelp("Load Scene Async Function", "The name of the static function that is used to load a scene asynchronously.\nRequires a 'string' (scene name) and a 'LoadSceneMode' as parameters.\n\npublic static void LoadSceneAsync(string sceneName, LoadSceneMode mode)")]
        [EditorInfo(expandWidth = true)]
        public string asyncFunctionName = "";

        /// <summary>
        /// Null until resolved; while function is null, each call enters Init again.
        /// </summary>
        private MethodInfo function = null;
        private MethodInfo asyncFunction = null;

        private void Init()
        {
            if (this.function == null)
            {
                Type type = Maki.Core.TypeHandler.GetType(className);
                if (type != null)
                {
                    object outputObj = null;
                    // GetMethod takes outputType by ref, so it is reset to the class type before
                    // the second lookup.
                    Type outputType = type;
                    // Both custom methods need the same (string, LoadSceneMode) parameter list and
                    // differ only by name.
                    this.function = Maki.Core.TypeHandler.GetMethod(functionName, new Type[] { typeof(string), typeof(LoadSceneMode) }, ref outputObj, ref outputType);
                    outputType = type;
                    this.asyncFunction = Maki.Core.TypeHandler.GetMethod(asyncFunctionName, new Type[] { typeof(string), typeof(LoadSceneMode) }, ref outputObj, ref outputType);
                }
            }
        }

        public override void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (this.function == null)
            {
                Init();
            }
            if (this.function != null)
            {
                try
                {
                    // A null target makes this a static call; the mode enum is boxed into the
                    // argument array.
                    this.function.Invoke(null, new object[2] { sceneName, mode });
                }
                catch (Exception e)
                {
                    // Reflection wraps exceptions thrown by the custom method, so e.Message may
                    // describe the wrapper rather than the inner failure.
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                    // The fallback loads the same scene in the same mode.
                    SceneManager.LoadScene(sceneName, mode);
                }
            }
        }

        public override void LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (this.asyncFunction == null)
            {
                Init();
            }
            if (this.asyncFunction != null)
            {
                try
                {
                    // Whatever the custom method returns is discarded.
                    this.asyncFunction.Invoke(null, new object[2] { sceneName, mode });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + asyncFunctionName + "\n" + e.Message + "\n" + e.StackTrace);
                    // SceneManager's AsyncOperation result is not kept here.
                    SceneManager.LoadSceneAsync(sceneName, mode);
                }
            }
        }
    }

    /// <summary>
    /// Use Unity's scene loads.
    /// </summary>
    [EditorSettingInfo("Unity", "Uses Unity's scene loads (SceneManager.LoadScene).")]
    public class UnityLoadSceneSetting : BaseLoadSceneSetting
    {
        public override void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Direct SceneManager call; LoadSceneMode.Single replaces the loaded scenes, while
            // Additive adds the new scene to them.
            SceneManager.LoadScene(sceneName, mode);
        }
        public override void LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Starts the load in the background and drops the returned AsyncOperation.
            SceneManager.LoadSceneAsync(sceneName, mode);
        }
    }
}
