/*
 * Base of all formula nodes. A node works on the formula call in Calculate (usually changing its
 * running result) and returns the index of the node that runs next, -1 to end the formula. Links
 * to following nodes are integer indexes into the formula's node list; GetNextCount, GetNextName,
 * GetNext and SetNext show them to the editor and must agree on what each output index means.
 * This base has the single output 'Next', backed by next.
 */
using UnityEngine;

namespace Makinom.Formulas.Nodes
{
	public abstract class BaseFormulaNode : BaseData
	{
		/// <summary>
		/// The next node, -1 until linked.
		/// </summary>
		[EditorInfo(hide = true)]
		public int next = -1;

		public BaseFormulaNode()
		{
		}

		/// <summary>
		/// Calculates this node on the call and returns the index of the next node.
		/// </summary>
		public virtual int Calculate(FormulaCall call)
		{
			return next;
		}

		/*
		============================================================================
		Editor functions
		============================================================================
		*/
		/// <summary>
		/// The node's title in the editor; empty uses the name from the class's EditorHelp.
		/// </summary>
		public virtual string GetNodeName()
		{
			return "";
		}

		/// <summary>
		/// A short text of the node's settings, shown in the node.
		/// </summary>
		public virtual string GetNodeDetails()
		{
			return "";
		}

		public virtual Color EditorColor
		{
			get { return Color.white; }
		}

		public virtual int GetNextCount()
		{
			return 1;
		}

		public virtual string GetNextName(int index)
		{
			return "Next";
		}

		/// <summary>
		/// There is only one output, so any index gives next.
		/// </summary>
		public virtual int GetNext(int index)
		{
			return next;
		}

		/// <summary>
		/// Any index sets the single link, matching GetNext.
		/// </summary>
		public virtual void SetNext(int index, int next)
		{
			this.next = next;
		}
	}
}
