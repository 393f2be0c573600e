/*
 * A named entry in an indexed settings list; Name returns the editable name field, which defaults
 * to empty.
 */
using UnityEngine;

namespace Makinom
{
    public class SoundType : BaseIndexData
    {
        [EditorHelp("Name", "The name of this sound type.")]
        [EditorInfo("Base Settings", "Set the name of this sound type.", expandWidth = true, endFoldout = true)]
        public string name = "";

        public SoundType()
        {

        }
        public SoundType(string name)
        {
            this.name = name;
        }

        public override string Name
        {
            get { return name; }
        }
    }
}
