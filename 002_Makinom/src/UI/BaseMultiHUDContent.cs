using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Multi content base.
    /// </summary>
    public abstract class BaseMultiHUDContent
    {
        /// <summary>
        /// Labels used for showing contents.
        /// </summary>
        public List<BaseLabel> label;
        /// <summary>
        /// Content position and size.
        /// </summary>
        public Rect bounds;

        /// <summary>
        /// Display content.
        /// </summary>
        public bool display = true;

        /// <summary>
        /// Settings.
        /// </summary>
        public abstract BaseHUDElement Settings
        {
            get;
        }

        /// <summary>
        /// Show content on gui.
        /// </summary>
        public abstract void Show();
        /// <summary>
        /// Create game objects.
        /// </summary>
        /// <param name="box">Box containing multi contents.</param>
        /// <param name="parent">Content parent object in the UI.</param>
        public abstract void CreateObjects(GUIBox box, GameObject parent);
    }
}
