/*
 * Describes where selected data is read from or written to: the running schematic's own data, the
 * game-wide data, data on chosen game objects, or data stored under an object ID. GetHandlers
 * turns the chosen origin into a list of SelectedDataHandler instances. That list is taken from a
 * pool, and the caller owns it and must give it back. SchematicSelectedData adds a data key on top
 * of the origin, and its Equals and ToString include that key.
 */
using Makinom.Schematics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	namespace Schematics
	{
		/// <summary>
		/// Stores assignment data for the selected data.
		/// </summary>
		[HighlightSettings(5)]
		public class SchematicBaseSelectedData : BaseData
		{
			/// <summary>
			///The selected data origin.
			/// </summary>
			[EditorHelp("Data Origin", "Select the origin of the data:\n- Local: Local data is only used in a running schematic. The data will be gone once the schematic ends.\n- Global: Global data is persistent and available everywhere, everytime.\n- Object: Object data is bound to game objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: Object data is bound to game objects in the scene by an object ID (uses an 'Object ID').")]
			public SelectedDataOrigin origin = SelectedDataOrigin.Global;

			/// <summary>
			/// The object from where the data will be requested.
			/// </summary>
			[EditorLayout("origin", SelectedDataOrigin.Object, autoInit = true)]
			public SchematicObjectSelection fromObject;

			/// <summary>
			/// The scope of the variable will define from which object variable components the variable will be taken from.
			/// </summary>
			[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root)."), EditorLayout(endCheckGroup = true)]
			public ComponentScope objectScope = ComponentScope.InChildren;

			/// <summary>
			/// The object with the object variables.
			/// </summary>
			[EditorHelp("Object ID", "Define the object ID of the object variables.\nIf the object ID doesn't exist yet, it will be created."), EditorInfo(expandWidth = true), EditorLayout("origin", SelectedDataOrigin.ObjectID, endCheckGroup = true, setDefault = true, defaultValue = "")]
			public string objectID = "";


			/// <summary>
			/// Stores assignment data for the selected data.
			/// </summary>
			public SchematicBaseSelectedData()
			{
			}

			/// <summary>
			/// Compares two SchematicObjectSelected (returns true if the same).
			/// </summary>
			/// <param name="check"> The object to compare with. </param>
			/// <returns> Returns true if the same. </returns>
			public bool IsSameObject(SchematicObjectSelection check)
			{
				// Only an Object origin can match; with any other origin the result is false and
				// fromObject is not compared.
				return (SelectedDataOrigin.Object == origin && fromObject.Equals(check));
			}

			/// <summary>
			/// Compares two classes (returns true if the same).
			/// </summary>
			/// <param name="check"> The object to compare with. </param>
			/// <returns> Returns true if the same. </returns>
			public virtual bool Equals(SchematicSelectedData check)
			{
				// Returns true when both settings share an origin: Local and Global match as they
				// are, Object needs matching scope and object, ObjectID matching IDs.
				if (this.origin == check.origin)
				{
					if (SelectedDataOrigin.Object == this.origin)
					{
						return (this.objectScope == check.objectScope && fromObject.Equals(check.fromObject));
					}
					else if (SelectedDataOrigin.ObjectID == this.origin)
					{
						return (this.objectID == check.objectID);
					}
					return true;
				}
				return false;
			}

			/// <summary>
			/// Returns local, global or object selected-data.
			/// </summary>
			/// <param name="schematic"> The current schematic. </param>
			/// <returns> Returns a List<SelectedDataHandler>, please recycle! </returns>
			public List<SelectedDataHandler> GetHandlers(Schematic schematic)
			{
				// The list comes from the SelectedDataHandlerLists pool and is filled by the
				// overload below; the caller owns it and should hand it back to the pool when
				// done.
				List<SelectedDataHandler> handlers = Maki.Pooling.SelectedDataHandlerLists.Get();
				GetHandlers(schematic, ref handlers);
				return handlers;
			}

			/// <summary>
			/// Returns local, global or object selected-data.
			/// </summary>
			/// <param name="schematic"> The current schematic. </param>
			/// <param name="handlers"> The list the selected-data handlers will be added to. </param>
			public void GetHandlers(Schematic schematic, ref List<SelectedDataHandler> handlers)
			{
				// Adds to the given list without clearing it, so handlers from several calls can
				// be gathered into one list.
				if (this.origin == SelectedDataOrigin.Local)
				{
					handlers.Add(schematic.SelectedData);
				}
				else if (SelectedDataOrigin.Global == this.origin)
				{
					handlers.Add(Maki.Game.SelectedData);
				}
				else if (SelectedDataOrigin.Object == this.origin)
				{
					// The object selection adds the handlers it finds within objectScope, which
					// can be several entries or none.
					this.fromObject.GetSelectedData(schematic, handlers, this.objectScope);
				}
				else if (SelectedDataOrigin.ObjectID == this.origin)
				{
					// Adds whatever Maki.Game returns for objectID as one entry.
					handlers.Add(Maki.Game.GetObjectSelectedData(this.objectID));
				}
			}

			public override string ToString()
			{
				// E.g. a Global origin shows as "Global", and an ObjectID origin shows as the ID
				// itself.
				if (SelectedDataOrigin.Object == this.origin)
				{
					return this.fromObject.ToString();
				}
				else if (SelectedDataOrigin.ObjectID == this.origin)
				{
					return this.objectID;
				}
				else return this.origin.ToString();
			}
		}


		/// <summary>
		/// Stores assignment data for the selected data.
		/// </summary>
		[HighlightSettings(5)]
		public class SchematicSelectedData : SchematicBaseSelectedData
		{
			/// <summary>
			/// The key of the selected data.
			/// </summary>
			[EditorHelp("Data Key", "The key used to store the data.\nYou can store multiple sets of different data by using different keys.")]
			public SchematicString key = new SchematicString();

			/// <summary>
			/// Stores assignment data for the selected data.
			/// </summary>
			public SchematicSelectedData()
			{ }

			/// <summary>
			/// Compares two classes (returns true if the same).
			/// </summary>
			/// <param name="check"> The object to compare with. </param>
			/// <returns> Returns true if the same. </returns>
			public override bool Equals(SchematicSelectedData check)
			{
				// The keys must also match; after that, Local and Global origins match, and the
				// same origin-specific checks as in the base class apply to the others.
				if (this.origin == check.origin && this.key.Equals(check.key))
				{
					if (SelectedDataOrigin.Object == this.origin)
					{
						return (this.objectScope == check.objectScope && fromObject.Equals(check.fromObject));
					}
					else if (SelectedDataOrigin.ObjectID == this.origin)
					{
						return (this.objectID == check.objectID);
					}
					return true;
				}
				return false;
			}

			public override string ToString()
			{
				// Shows the key followed by the origin in brackets, e.g. a key shown as Items with
				// a Global origin gives "Items(Global)".
				if (SelectedDataOrigin.Object == this.origin)
				{
					return this.key.ToString() + "(" + this.fromObject.ToString() + ")";
				}
				else if (SelectedDataOrigin.ObjectID == this.origin)
				{
					return this.key.ToString() + "(" + this.objectID + ")";
				}
				else return this.key.ToString() + "(" + this.origin.ToString() + ")";
			}
		}
	}
}
