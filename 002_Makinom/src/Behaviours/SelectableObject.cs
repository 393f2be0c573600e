/*
 * Keeps this object's selection registration with Maki.Game.Interactions in step with its enabled
 * state: enabling adds it, disabling removes it.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
    /// <summary>
    /// Class for making 3D object selectable
    /// </summary>
    public class SelectableObject : MonoBehaviour
    {
        /// <summary>
        /// Prevents adding or removing twice; it stays unchanged while Maki is not instantiated, so
        /// a later call tries again.
        /// </summary>
        private bool registered = false;

        /// <summary>
        /// Registers the gameobject as a selectable object
        /// </summary>
        public void Register()
        {
            if (!registered)
            {
                if (Maki.Instantiated)
                {
                    Maki.Game.Interactions.AddSelection(this);
                    registered = true;
                }
            }
        }

        /// <summary>
        /// Unregisters the gameobject as a selectable object
        /// </summary>
        public void Unregister()
        {
            if (registered)
            {
                if (Maki.Instantiated)
                {
                    // If Maki is gone when the object is disabled, registered stays true and a
                    // later Unregister call retries the removal.
                    Maki.Game.Interactions.RemoveSelection(this);
                    registered = false;
                }
            }
        }

        private void OnEnable()
        {
            Register();
        }

        private void OnDisable()
        {
            Unregister();
        }
    }
}
