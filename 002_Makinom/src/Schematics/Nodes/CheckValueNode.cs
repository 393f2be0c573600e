/*
 * Evaluates a schematic float on each run and tests it against a configurable comparison,
 * continuing on 'Success' when the comparison holds and on 'Failed' otherwise.
 */
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that checks if a value is matching a check.
	/// </summary>
	[NodeInfo(new string[] { "Base", "Value", "Check/Value" })]
	[EditorHelp("Check Value", "A value (e.g. result of a formula) will be checked with a defined value.\n" +
	                           "If the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	public class CheckValueNode: BaseSchematicCheckNode
    {
		/// <summary>
		/// The value that will be checked.
		/// </summary>
		[EditorHelp("Value", "The value that will be checked.", "")]
		public SchematicFloat value = new SchematicFloat();
		/// <summary>
		/// The type of check.
		/// </summary>
		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n" +
		                          "Range inclusive checks if the value is between two defined values, including the values.\n" +
		                          "Range exclusive checks if the value is between two defined values, excluding the values.\n" +
		                          "Approximately checks if the value is similar to the defined value.", "")]
		[EditorInfo(separator = true)]
		public SchematicValueCheck check = new SchematicValueCheck();

		// After the base load, the check receives the saved data together with the keys 'check',
		// 'checkValue' and 'checkValue2', so it can take over values stored under those names.
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			check.UpgradeSchematicFloat(data, "check", "checkValue", "checkValue2");
		}

		// The value is evaluated afresh on every run, so anything it depends on is read at that
		// moment.
		public override void Execute(Schematic schematic)
		{
			if(check.Check(value.GetValue(schematic), schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		// Joins the value's text and the check's text with a space to form the node's summary
		// line.
		public override string GetNodeDetails()
		{
			return value + " " + check;
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.valueNodeColor; }
        }
    }
}
