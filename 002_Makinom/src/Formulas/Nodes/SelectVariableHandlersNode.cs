/*
 * Formula node that updates the selected data with variable handlers taken from a configured
 * origin, or clears it. Calculate takes a pooled handler list, passes it on, and returns it. The
 * node always continues through its single next connection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Formulas.Nodes {
	[Makinom.EditorHelp(
		"Select Variable Handlers",
		"Uses variable handlers to change selected data.\n" +
		"A variable handler stores all variables of an origin, e.g. the global variables or object variables of a game object.")]
	[Makinom.NodeInfo("Selected Data")]
	public class SelectVariableHandlersNode : BaseFormulaNode {
		[Makinom.EditorInfo(
			"Selected Data Settings",
			"Define which selected data will be changed.",
			endFoldout = true)]
		public Makinom.Formulas.FormulaSelectedDataChange dataChange = new Makinom.Formulas.FormulaSelectedDataChange();

		[Makinom.EditorInfo(
			"Variable Handler Settings",
			"Define which variable handler will be used.",
			endFoldout = true)]
		[Makinom.EditorLayout(
			"dataChange.changeType", Makinom.ListChangeType.Clear,
			elseCheckGroup = true,
			endCheckGroup = true)]
		public Makinom.Formulas.FormulaVariableOrigin variable = new Makinom.Formulas.FormulaVariableOrigin();

		
		/// <summary>
		/// Clear passes null instead of a handler list. Any other change type gets the handler list
		/// from the origin, gives it to dataChange, and returns it to the pool right after, so the
		/// list is reused later. Both paths go on to next.
		/// </summary>
		public override int Calculate (Makinom.FormulaCall call)
		{
			// clear
			if (Makinom.ListChangeType.Clear == dataChange.changeType) {
				dataChange.Change(null, call, true);
			} else {
				List<Makinom.VariableHandler> handlers = variable.GetHandlers(call);
				dataChange.Change(handlers, call, true);
				Makinom.Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
			return next;
		}
		
		/// <summary>
		/// A clear change describes itself alone, and other changes add the handler origin after a
		/// colon.
		/// </summary>
		public override string GetNodeDetails ()
		{
			if (dataChange.IsClear) {
				return dataChange.ToString();
			}else
				return dataChange.ToString() + ": " + variable.ToString();
		}
	
		public override Color EditorColor { 
			get {
				return Makinom.Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
