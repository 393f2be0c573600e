/*
 * A named formula type. Formulas point at one through their typeID, which groups them in the
 * editor (see FormulasSettings.GetTypedNames); the type itself holds only its name.
 */
using UnityEngine;

namespace Makinom
{
	public class FormulaType : BaseIndexData
	{
		[EditorHelp("Name", "The name of this formula type.", "")]
		[EditorInfo("Base Settings", "Set the name of this formula type.", "", expandWidth = true, endFoldout = true)]
		public string name = "";

		public FormulaType()
		{
		}

		public FormulaType(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return name; }
		}
	}
}
