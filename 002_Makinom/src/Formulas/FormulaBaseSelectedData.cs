/*
 * Holds where selected data is read from (a formula call's local data, the game's global data,
 * object variable components on selected objects, or data stored under an object ID) and turns
 * that choice into a list of SelectedDataHandler instances. The origin field drives every method:
 * GetHandlers switches on it to pick the source, Equals and IsSameObject compare only the fields
 * that origin uses, and ToString prints the matching label. fromObject and objectScope only matter
 * for the Object origin, and objectID only for the ObjectID origin.
 */
using System;
using System.Collections.Generic;

namespace Makinom.Formulas
{
	/// <summary>
	/// Base selected data.
	/// </summary>
	[HighlightSettings(5)]
	public class FormulaBaseSelectedData : BaseData
	{
		/// <summary>
		/// Gets or sets the origin.
		/// </summary>
		[EditorLayout("origin", SelectedDataOrigin.Object, autoInit = true)]
		public FormulaObjectSelection fromObject;
		
		/// <summary>
		/// Select the origin of the data.
		/// </summary>
		[EditorHelp("Data Origin", "Select the origin of the data:\n- Local: Local data is only used while calculating a formula and doesn't interfere with global data. The data will be gone once the formula finished calculating. When a formula is called from a schematic, the local data is shared with the schematic and will also be available in the running schematic (until the schematic ends).\n- Global: Global data is persistent and available everywhere, everytime.\n- Object: Object data is bound to game objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: Object data is bound to game objects in the scene by an object ID (uses an 'Object ID').", "")]
		public SelectedDataOrigin origin = SelectedDataOrigin.Global;
		
		/// <summary>
		/// Select the scope of object variable components that will be used.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		[EditorLayout(endCheckGroup = true)]
		public ComponentScope objectScope = ComponentScope.InChildren;
		
		/// <summary>
		/// Define the object ID of the object variables.
		/// </summary>
		[EditorHelp("Object ID", "Define the object ID of the object variables.\nIf the object ID doesn't exist yet, it will be created.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("origin", SelectedDataOrigin.ObjectID, endCheckGroup = true, setDefault = true, defaultValue = "")]
		public string objectID = "";
		
		/// <summary>
		/// Returns a value indicating whether the used object is the same as the passed one.
		/// </summary>
		public bool IsSameObject(FormulaObjectSelection check)
		{
			// True only when origin is Object and the object selections match; for any other
			// origin the result is false whatever fromObject holds.
			return SelectedDataOrigin.Object == this.origin && this.fromObject.Equals(check);
		}
		
		/// <summary>
		/// Returns a value indicating whether the data type is the same as the passed one.
		/// </summary>
		public virtual bool Equals(FormulaSelectedData check)
		{
			// Selections with different origins never match, so the per-origin fields are compared
			// only when the origins agree; Local and Global match as they are.
			if (this.origin == check.origin)
			{
				if (SelectedDataOrigin.Object == this.origin)
				{
					// For Object, both the component scope and the object selection must match;
					// the same object searched with a different scope counts as different data.
					return this.objectScope == check.objectScope && this.fromObject.Equals(check.fromObject);
				}
				else if (SelectedDataOrigin.ObjectID == this.origin)
				{
					// For ObjectID, a plain string comparison, so IDs differing only in letter
					// case do not match.
					return this.objectID == check.objectID;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the usable data handlers.
		/// </summary>
		public List<SelectedDataHandler> GetHandlers(FormulaCall call)
		{
			// The list comes from the handler list pool rather than being newly allocated, so the
			// caller receives a pooled list.
			List<SelectedDataHandler> handlers = Maki.Pooling.SelectedDataHandlerLists.Get();
			// The ref overload fills the list; it is empty here only if the pool hands out empty
			// lists.
			this.GetHandlers(call, ref handlers);
			return handlers;
		}
		
		/// <summary>
		/// Gets the usable data handlers.
		/// </summary>
		public void GetHandlers(FormulaCall call, ref List<SelectedDataHandler> handlers)
		{
			// Appends to the list and never clears it, so calling this for several selections
			// collects all their handlers in one list.
			if (this.origin == SelectedDataOrigin.Local)
			{
				// Local data belongs to the running formula call, so the same selection gives
				// different handlers for different calls.
				handlers.Add(call.localSelectedData);
			}
			else if (SelectedDataOrigin.Global == this.origin)
			{
				handlers.Add(Maki.Game.SelectedData);
			}
			else if (SelectedDataOrigin.Object == this.origin)
			{
				// The object selection and objectScope decide how many handlers are added here,
				// unlike the other origins, which add exactly one.
				this.fromObject.GetSelectedData(call, handlers, this.objectScope);
			}
			else if (SelectedDataOrigin.ObjectID == this.origin)
			{
				// The ObjectID origin passes objectID to the game's lookup, which takes care of
				// the handler for that ID.
				handlers.Add(Maki.Game.GetObjectSelectedData(this.objectID));
			}
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Object and ObjectID print their target; other origins print the enum name, e.g.
			// Local or Global.
			if (SelectedDataOrigin.Object == this.origin)
			{
				return this.fromObject.ToString();
			}
			else if (SelectedDataOrigin.ObjectID == this.origin)
			{
				return this.objectID;
			}
			else
			{
				return this.origin.ToString();
			}
		}
		#endregion
	}
}
