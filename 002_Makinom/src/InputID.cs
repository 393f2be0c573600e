/*
 * Resolves which input ID a caller should use: either the global ID kept by Maki.Control, or, when
 * overriding, a FloatValue evaluated against the user and target objects and turned into a
 * non-negative whole number.
 */
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Defines an input ID.
    /// </summary>
    public class InputID : BaseData
    {
        /// <summary>
        /// The input ID to use if "Override Input ID" is true.
        /// </summary>
        [EditorHelp("Input ID", "Define the input ID that will be used.\nThe minimum input ID is 0, the value will be used as an integer (i.e. only whole numbers).")]
        [EditorLayout("overrideID", true, endCheckGroup = true, autoInit = true)]
        public FloatValue inputID = null;

        /// <summary>
        /// Set to true if "Input ID" should be used instead of the global input ID.
        /// </summary>
        [EditorHelp("Override Input ID", "Define an input ID that will be used.\nIf disabled, the global input ID will be used.")]
        public bool overrideID = false;
        
        /// <summary>
        /// Gets the input ID.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public int GetInputID(GameObject user, GameObject target)
        {
            if (overrideID)
            {
                // The float result is cast to int, which truncates toward zero, so 2.7 becomes 2
                // and -0.5 becomes 0.
                int id = (int)inputID.GetValue(new DataCall(user, target));
                // Negative results are clamped to 0, so -3 returns 0 and the ID never drops below
                // the documented minimum.
                return (id < 0) ? 0 : id;
            }
            else 
            {
                return Maki.Control.InputID;
            }
        }
    }
}
