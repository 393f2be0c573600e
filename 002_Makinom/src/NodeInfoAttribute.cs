/*
 * Names the node categories a schematic or formula node is listed in. A category is a path
 * ("Game Object/Renderer"); a node can be listed in several of them, the first is its main one.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Categories of a node class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class NodeInfoAttribute : EditorAttribute
	{
		/// <summary>
		/// The category paths, the main category first.
		/// </summary>
		public string[] type;

		public NodeInfoAttribute(params string[] type)
		{
			this.type = type != null ? type : new string[0];
		}
	}
}
