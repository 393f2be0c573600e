/*
 * Base of every schematic node (through BaseSchematicNode). A node is a data class: its public
 * fields are its settings and its links to the following nodes (node indexes, -1 ends the flow),
 * stored in the schematic's data with the node's class name. The editor reads a node's outputs
 * through GetNextCount, GetNextName, GetNext and SetNext, and shows its name, details, color and
 * enabled toggle through the other members. What a node does when it runs is the derived
 * classes' Execute.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public abstract class CoreSchematicNode : BaseData
	{
		public CoreSchematicNode()
		{
		}

		/// <summary>
		/// The color of the node in the editor; the nodes set their category's color.
		/// </summary>
		public virtual Color EditorColor
		{
			get { return Color.gray; }
		}

		/// <summary>
		/// Whether the node is enabled, i.e. executed when the flow reaches it. Nodes without an
		/// enabled setting are always enabled.
		/// </summary>
		public virtual bool IsEnabled
		{
			get { return true; }
			set { }
		}

		/// <summary>
		/// Whether the editor shows a toggle to enable or disable the node.
		/// </summary>
		public virtual bool ShowEnableToggle
		{
			get { return false; }
		}

		/// <summary>
		/// The name of the node: the name of its EditorHelp attribute, else its class name.
		/// </summary>
		public virtual string GetNodeName()
		{
			object[] attributes = GetType().GetCustomAttributes(typeof(EditorHelpAttribute), true);
			if (attributes.Length > 0)
			{
				EditorHelpAttribute help = (EditorHelpAttribute)attributes[0];
				if (help.text != null && help.text.Length > 0 && !string.IsNullOrEmpty(help.text[0]))
				{
					return help.text[0];
				}
			}
			return GetType().Name;
		}

		/// <summary>
		/// A short text of the node's settings shown behind its name; empty here.
		/// </summary>
		public virtual string GetNodeDetails()
		{
			return "";
		}

		/// <summary>
		/// The number of outputs (links to following nodes); none here.
		/// </summary>
		public virtual int GetNextCount()
		{
			return 0;
		}

		/// <summary>
		/// The name of the output at index.
		/// </summary>
		public virtual string GetNextName(int index)
		{
			return "";
		}

		/// <summary>
		/// The node index the output at index links to, -1 if it links to none.
		/// </summary>
		public virtual int GetNext(int index)
		{
			return -1;
		}

		/// <summary>
		/// The node index of the first output ('Next' or 'Success'), used when the node is passed
		/// over (disabled, or not executed while the schematic is stopped).
		/// </summary>
		public int GetNext()
		{
			return GetNextCount() > 0 ? GetNext(0) : -1;
		}

		/// <summary>
		/// Links the output at index to the node index next (-1 for none).
		/// </summary>
		public virtual void SetNext(int index, int next)
		{
		}
	}
}
