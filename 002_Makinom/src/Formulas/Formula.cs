/*
 * A formula: a graph of formula nodes that calculates a float value, stored in FormulasSettings
 * and run through Maki.Formulas.Get(id).Calculate(call). The call's result starts as the caller's
 * initial value; Calculate starts at the node startIndex names, lets each node change the result
 * and hand back the index of the node that follows, and ends when a node links to no node (an
 * index outside the node list).
 */
using System;
using UnityEngine;
using Makinom.Formulas.Nodes;

namespace Makinom.Formulas
{
	public class Formula : BaseIndexData
	{
		/// <summary>
		/// The most nodes one calculation runs, against formulas whose links form an endless loop.
		/// </summary>
		public const int MaxNodeCount = 100000;

		[EditorHelp("Name", "The name of this formula.", "")]
		[EditorInfo("Base Settings", "Set the name and type of this formula.", "", expandWidth = true)]
		public string name = "";

		[EditorHelp("Formula Type", "Select the formula type of this formula.\nFormula types are used to group formulas in the editor.", "")]
		[EditorInfo(DataType.FormulaType, endFoldout = true)]
		public int typeID = 0;

		/// <summary>
		/// The index of the first node; the editor's start slot links to it.
		/// </summary>
		[EditorInfo(hide = true)]
		public int startIndex = 0;

		[EditorInfo(hide = true)]
		public BaseFormulaNode[] node = new BaseFormulaNode[0];

		public Formula()
		{
		}

		public Formula(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Runs the formula's nodes on the call and returns the call's result.
		/// </summary>
		public float Calculate(FormulaCall call)
		{
			if(call == null)
			{
				return 0;
			}
			int current = startIndex;
			int count = 0;
			while(node != null && current >= 0 && current < node.Length)
			{
				if(count >= MaxNodeCount)
				{
					Debug.LogWarning("Formula '" + name + "' stopped after " + MaxNodeCount + " nodes, its nodes seem to loop endlessly.");
					break;
				}
				count++;
				BaseFormulaNode currentNode = node[current];
				if(currentNode == null)
				{
					break;
				}
				current = currentNode.Calculate(call);
			}
			return call.result;
		}
	}
}
