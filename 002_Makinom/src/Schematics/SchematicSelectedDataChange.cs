/*
 * Changes the selected data stored under a key in the local or global data handlers picked by
 * selectedData, applying Add, Remove, Set or Clear to each handler. SetData converts an older
 * "globalObjects" flag and "objectKey" into the origin and key. The first flag lets a caller
 * spread one Set over several calls: only the first call replaces, and later calls append.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	/// <summary>
	/// Schematic selected data change.
	/// </summary>
	public class SchematicSelectedDataChange : BaseData
	{
		public SchematicSelectedData selectedData = new SchematicSelectedData();
		[EditorHelp("Change Type", "Select how the local/global data will be changed:" + "\n" +
		                           "- Add: The data will be added to the data key." + "\n" +
		                           "- Remove: The data will be removed from the data key." + "\n" +
		                           "- Set: All current data of the data key will be removed before adding the new data." + "\n" +
		                           "- Clear: All current data of the data key will be removed.", "")]
		public ListChangeType changeType = ListChangeType.Add;
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Only present in older data; true maps to Global and false to Local.
			if (data.Contains<bool>("globalObjects"))
			{
				bool globalObjects = false;
				data.Get<bool>("globalObjects", ref globalObjects);
				selectedData.origin = (globalObjects ? SelectedDataOrigin.Global : SelectedDataOrigin.Local);
				selectedData.key.SetData(data.GetFile("objectKey"));
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Makinom.Schematics.SchematicSelectedDataChange"/> is a clear type.
		/// </summary>
		public bool IsClear
		{
			get
			{
				return ListChangeType.Clear == changeType;
			}
		}

		/// <summary>
		/// Change the local/global selected data with the specified schematic.
		/// </summary>
		public void Change(object data, Schematic schematic, bool first)
		{
			// Handlers come from selectedData; null entries are skipped, and the list is added to
			// Maki.Pooling.SelectedDataHandlerLists afterwards.
			List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic);
			
			for (int i = 0; i < handlers.Count; i++)
			{
				if (handlers[i] != null)
				{
					Change(handlers[i], data, schematic, first);
				}
			}

			Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
		}

		/// <summary>
		/// Change the handler.
		/// </summary>
		private void Change(SelectedDataHandler dataHandler, object data, Schematic schematic, bool first)
		{
			if (ListChangeType.Clear == changeType)
			{
				// The key is evaluated from the schematic for each handler.
				dataHandler.Change(selectedData.key.GetValue(schematic), data, changeType);
			}
			else if (ListChangeType.Set == changeType && !first)
			{
				// Set with first false is sent as Add, so calls with A (first) and then B leave
				// both A and B, not just B.
				dataHandler.Change(selectedData.key.GetValue(schematic), data, ListChangeType.Add);
			}
			else
			{
				dataHandler.Change(selectedData.key.GetValue(schematic), data, changeType);
			}
		}
				
		/// <summary>
		/// Converts to string, used for debugging.
		/// </summary>
		public override string ToString()
		{
			return selectedData.ToString() + " " + changeType.ToString();
		}
	}
}
