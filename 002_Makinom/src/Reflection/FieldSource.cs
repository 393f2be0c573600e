/*
 * Pairs an object with a member name so the pair can serve as a value key, and checks through
 * ComponentHelper whether the object is still alive.
 */
using UnityEngine;

namespace Makinom.Reflection
{
    public class FieldSource
    {
        #region instance variables
        public object instance;
        public string name;
        #endregion

        #region constructor
        public FieldSource(object instance, string name)
        {
            this.instance = instance;
            this.name = name;
        }
        #endregion

        #region class functions
        public override int GetHashCode()
        {
            int hash = 17;

            // Combines both hashes as (17 * 23 + instanceHash) * 23 + nameHash, wrapping on
            // overflow in the default unchecked context.
            hash = hash * 23 + instance.GetHashCode();
            hash = hash * 23 + name.GetHashCode();

            return hash;
        }

        public override bool Equals(object obj)
        {
            if (obj is FieldSource) {
                FieldSource fieldSource = (FieldSource)obj;
                // The instance is compared by reference because the field is typed object, while
                // the names are compared by string value.
                return instance == fieldSource.instance && name == fieldSource.name;
            } else {
                return false;
            }
        }

        public bool IsAlive()
        {
            return ComponentHelper.IsAlive(instance);
        }
        #endregion
    }
}
