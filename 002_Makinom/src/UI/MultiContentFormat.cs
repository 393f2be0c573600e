using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Makinom;

namespace Makinom.UI
{
    public class MultiContentFormat
    {
        public TextFormat oldFormat;
        public TextFormat newFormat;
        public TextFormat defaultFormat;

        /// <summary>
        /// Creates a new multi content format.
        /// The defined text format will be used as the old, new and default text format.
        /// </summary>
        public MultiContentFormat(TextFormat textFormat)
        {
            this.oldFormat = textFormat;
            this.newFormat = textFormat;
            this.defaultFormat = textFormat;
        }
    }
}
