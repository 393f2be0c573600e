/*
 * Base for formula nodes with two outputs: index 0 is Success and uses next, and index 1 is Failed
 * and uses nextFail. Other indices get an empty name, -1 from GetNext, and are ignored by SetNext.
 */
namespace Makinom.Formulas.Nodes {
	public abstract class BaseFormulaCheckNode : BaseFormulaNode {
		/// <summary>
		/// Gets the next name for the specified index.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		
		public override string GetNextName (int index)
		{
			if (index == 0)
				return "Success";
			else if (index == 1)
				return "Failed";
			else
				return "";
		}

		/// <summary>
		/// Gets the next count.
		/// </summary>
		/// <returns>The next count.</returns>
		
		public override int GetNextCount ()
		{
			return 2;
		}
		
		/// <summary>
		/// Gets the next for the specified index.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		
		public override int GetNext (int index)
		{
			if (index == 0)
				return next;
			else if (index == 1)
				return nextFail;
			else
				return -1;
		}

		/// <summary>
		/// Sets the next for the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		
		public override void SetNext (int index, int next)
		{
			if (index == 0)
				this.next = next;
			else if (index == 1)
				nextFail = next;
		}

		/// <summary>
		/// Failed connection, -1 until linked. It is hidden in the editor, which sets it through
		/// SetNext index 1.
		/// </summary>
		[Makinom.EditorInfo(hide = true)]
		public int nextFail = -1;

		protected BaseFormulaCheckNode () : base()
		{
		}
	}
}
