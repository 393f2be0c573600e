/*
 * Stands in where content is expected but none exists, reporting ID -1, empty texts and no icon.
 */
using UnityEngine;

namespace Makinom
{
    public class EmptyContentSimple : IContentSimple
    {
        public int ID
        {
            get { return -1; }
        }
        public string Name
        {
            get { return ""; }
        }
        public string ShortName
        {
            get { return ""; }
        }
        public string Description
        {
            get { return ""; }
        }
        public string IconTextCode
        {
            get { return ""; }
        }
        public Texture Icon
        {
            get { return null; }
        }
        public GUIContent GUIContent
        {
            // Builds a new GUIContent on every read, so changing one returned instance does not
            // affect later reads.
            get { return new GUIContent(""); }
        }
    }
}
