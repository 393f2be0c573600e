/*
 * Supplies random numbers through a chosen strategy. The Unity variant uses
 * UnityEngine.Random.Range. The custom variant looks up two static methods by class and method
 * name on first use and calls them through reflection. The int overload treats max as exclusive
 * and the float overload treats both ends as inclusive, as Unity's Range does. If no custom method
 * is resolved, a call throws, or its result cannot be unboxed to the expected type, Unity's Range
 * produces the number, with a warning logged for the exceptions.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Makinom.Wrapper
{
    /// <summary>
    /// A class to generate random numbers. Use this class if you want to use custom random number generation.
    /// </summary>
    public abstract class BaseRandomNumberSetting : BaseTypeData
    {
        /// <summary>
        /// Generates a int value between min (inclusive) and max (exclusive).
        /// </summary>
        public abstract int Range(int min, int max);
        /// <summary>
        /// Generates a float value between min (inclusive) and max (inclusive).
        /// </summary>
        public abstract float Range(float min, float max);
    }

    /// <summary>
    /// Use your own random number generation.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for random number genration.")]
    public class CustomRandomNumberSetting : BaseRandomNumberSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the random number generation functions.")]
        [EditorInfo(expandWidth = true)]
        public string className = "";
        [EditorHelp("Random Int Function", "The name of the static function that is used to generate a random integer value.\nRequires two 'int' (min, max) parameters and must return an 'int' value.\n\npublic static int Range(int min, int max)")]
        [EditorInfo(expandWidth = true)]
        public string functionIntName = "";
        [EditorHelp("Random Float Function", "The name of the static function that is used to generate a random float value.\nRequires two 'float' (min, max) parameters and must return a 'float' value.\n\npublic static float Range(float min, float max)")]
        [EditorInfo(expandWidth = true)]
        public string functionFloatName = "";

        /// <summary>
        /// While functionInt is null, each call enters Init and tries the lookups again.
        /// </summary>
        private MethodInfo functionInt = null;
        private MethodInfo functionFloat = null;

        private void Init()
        {
            if (this.functionInt == null)
            {
                Type type = Maki.Core.TypeHandler.GetType(className);
                if (type != null)
                {
                    object outputObj = null;
                    // outputType is reset between lookups because GetMethod takes it by ref.
                    Type outputType = type;
                    // Looks for a static method with two int parameters; the float lookup below
                    // wants two float parameters.
                    this.functionInt = Maki.Core.TypeHandler.GetMethod(functionIntName, new Type[] { typeof(int), typeof(int) }, ref outputObj, ref outputType);
                    outputType = type;
                    this.functionFloat = Maki.Core.TypeHandler.GetMethod(functionFloatName, new Type[] { typeof(float), typeof(float) }, ref outputObj, ref outputType);
                }
            }
        }

        public override int Range(int min, int max)
        {
            if (this.functionInt == null)
            {
                Init();
            }
            if (this.functionInt != null)
            {
                try
                {
                    // The cast unboxes the result, so a method returning anything but a boxed int
                    // throws here, inside the try, and lands in the fallback.
                    return (int)this.functionInt.Invoke(null, new object[2] { min, max });
                }
                catch (Exception e)
                {
                    // After logging, control falls through to Unity's Range with the same bounds.
                    Debug.LogWarning("Method call failed (" + className + "): " + functionIntName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }
            // Unity's int Range excludes max: Range(0, 3) returns 0, 1 or 2.
            return UnityEngine.Random.Range(min, max);
        }

        public override float Range(float min, float max)
        {
            if (this.functionFloat == null)
            {
                Init();
            }
            if (this.functionFloat != null)
            {
                try
                {
                    // Same unboxing rule as the int version: only a boxed float is accepted.
                    return (float)this.functionFloat.Invoke(null, new object[2] { min, max });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionFloatName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }
            // The float overload includes both ends, e.g. Range(0f, 1f) may return exactly 1.
            return UnityEngine.Random.Range(min, max);
        }
    }

    /// <summary>
    /// Use Unity's random number generation.
    /// </summary>
    [EditorSettingInfo("Unity", "Uses Unity's random number genration (Random.Range).")]
    public class UnityRandomNumberSetting : BaseRandomNumberSetting
    {
        public override int Range(int min, int max)
        {
            // Direct Unity call with max exclusive.
            return UnityEngine.Random.Range(min, max);
        }
        public override float Range(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
