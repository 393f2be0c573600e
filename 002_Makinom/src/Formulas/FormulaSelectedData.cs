/*
 * Adds a data key to the base origin selection, so two selections match only when the origin and
 * the key both agree, and the printed label shows the key followed by its origin in parentheses.
 */
using System;

namespace Makinom.Formulas
{
	/// <summary>
	/// Selected data.
	/// </summary>
	[HighlightSettings(5)]
	public class FormulaSelectedData : FormulaBaseSelectedData
	{
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		[EditorHelp("Data Key", "The key used to store the data.\nYou can store multiple sets of different data by using different keys.", "")]
		public FormulaString key = new FormulaString();
		
		/// <summary>
		/// Returns a value indicating whether the data type is the same as the passed one.
		/// </summary>
		public override bool Equals(FormulaSelectedData check)
		{
			// The key is checked together with the origin, so different keys fail before any
			// origin-specific field is compared.
			if (this.origin == check.origin &&  this.key.Equals(check.key))
			{
				if (SelectedDataOrigin.Object == this.origin)
				{
					return this.objectScope == check.objectScope && this.fromObject.Equals(check.fromObject);
				}
				else if (SelectedDataOrigin.ObjectID == this.origin)
				{
					return this.objectID == check.objectID;
				}
				return true;
			}
			return false;
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			if (SelectedDataOrigin.Object == this.origin)
			{	
				// Prints the key's text with the object selection's text inside the parentheses.
				return this.key.ToString() + "(" + this.fromObject.ToString() + ")";
			}
			else if (SelectedDataOrigin.ObjectID == this.origin)
			{
				return this.key.ToString() + "(" + this.objectID + ")";
			}
			else
			{
				// Local and Global print the enum name in the parentheses, e.g. the key text
				// followed by (Global).
				return this.key.ToString() + "(" + this.origin.ToString() + ")";
			}
		}
		#endregion
	}
}
