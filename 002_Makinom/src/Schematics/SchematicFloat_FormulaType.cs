/*
 * Runs a configured formula and returns its float result. GetValue resolves a user and a target
 * object from the schematic. It then builds a FormulaCall carrying the initial value, both
 * objects, and the schematic's variables, selected data and input ID. That call goes to the
 * formula fetched by ID from Maki.Formulas.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Formula", "The result of a formula.", "", listName="Value/Formula")]
	public class SchematicFloat_FormulaType : SchematicFloat_BaseType
	{
		[EditorHelp("Formula", "Select the formula used for calculation.", "")]
		[EditorInfo(DataType.Formula, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public int formulaID = 0;
		[EditorHelp("Initial Value", "The initial value passed to the formula.\nThe formula will use the initial value as it's base and start the calculation with that value.", "")]
		public float initialValue = 0;
		[EditorInfo(titleLabel = "Formula User Object")]
		[EditorLayout(autoInit = true)]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		[EditorInfo(titleLabel = "Formula Target Object")]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
		
		public SchematicFloat_FormulaType(){}
		/// <summary>
		/// Fills the fields from stored data through SetData instead of the field defaults.
		/// </summary>
		public SchematicFloat_FormulaType(DataObject data)
		{
			this.SetData(data);
		}
		
		public override float GetValue(Schematic schematic)
		{
			GameObject userObject = this.userObject.GetObject(schematic);
			GameObject targetObject = this.targetObject.GetObject(schematic);
			// Both objects must resolve. If either is null the formula is skipped and 0 is
			// returned, not initialValue.
			if (userObject != null && targetObject != null)
			{
			return Maki.Formulas.Get(this.formulaID).Calculate(new FormulaCall(this.initialValue, userObject, targetObject, schematic.Variables, schematic.SelectedData, schematic.InputID));
			}
			return 0;
		}
		
		public override string ToString()
		{
			return Maki.Formulas.GetName(this.formulaID);
		}
	}
}
