/*
 * Holds a target object and a MethodInfo that is assigned separately after construction, and calls
 * that method on the target.
 */
using UnityEngine;
using System.Reflection;

namespace Makinom.Reflection
{
    public class MethodInstance
    {
        #region instance variables
        public MethodInfo methodInfo;

        public object instance;
        #endregion

        #region constructor
        public MethodInstance(object instance)
        {
            this.instance = instance;
        }
        #endregion

        #region class functions
        public void Invoke(params object[] parameters)
        {
            // Does nothing until methodInfo is assigned; any return value of the call is
            // discarded.
            if (methodInfo != null) {
                methodInfo.Invoke(instance, parameters);
            }
        }
        #endregion
    }
}
