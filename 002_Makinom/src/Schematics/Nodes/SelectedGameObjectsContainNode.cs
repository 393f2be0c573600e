/*
 * Decides whether game objects chosen by the schematic are stored in selected data, then continues
 * on 'Success' or 'Failed'. Execute gathers the objects to look for from usedObject and resolves
 * the key from selectedData. It then collects into one pooled list every game object that each
 * selected data handler holds under that key. Check compares the two lists according to needed,
 * and both lists go back to the game object pool before the schematic moves on. SetData maps an
 * older, flag-based layout of saved data onto selectedData.
 */
using System.Collections.Generic;
using UnityEngine;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{

    /// <summary>
    /// Check if selected database game objects contains one or multiple game objects.
    /// </summary>
    [NodeInfo(new string[] { "Value/Selected Data", "Game Object/Game Object", "Check/Game Object" })]
    [EditorHelp("Selected Game Objects Contain", "Checks if a game object is stored in selected data.\n" +
                                                 "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class SelectedGameObjectsContainNode: BaseSchematicCheckNode
    {
	    /// <summary>
	    /// The selected data.
		/// </summary>
		public SchematicSelectedData selectedData = new SchematicSelectedData();
		/// <summary>
		/// Only use game objects, i.e. game objects of components will not be used.
		/// </summary>
		[EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.", "")]
		public bool onlyGameObjects = false;
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Is one or all defined game objects needed to be in the database.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the game objects must be stored in the selected data.", "")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
        public Needed needed = Needed.One;

        // When the saved data still holds a 'globalObjects' flag, true maps to the global origin
        // and false to the object origin, and the key is read from the 'objectKey' entry. This
        // runs after base.SetData, so these are the last values written here.
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // before v1.06.0000
            if (data.Contains<bool>("globalObjects"))
            {
                bool globalObjects = false;
                data.Get<bool>("globalObjects", ref globalObjects);
                selectedData.origin = globalObjects ? SelectedDataOrigin.Global : SelectedDataOrigin.Object;
                selectedData.key.SetData(data.GetFile("objectKey"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            
            // get key if found
            string key = selectedData.key.GetValue(schematic);

            // get all database game objects that are contained
            List<GameObject> foundList = Maki.Pooling.GameObjectLists.Get();
			// Null handlers are skipped, and every remaining handler appends into the same
			// foundList. Duplicates across handlers do no harm, because Check only asks whether an
			// object is contained.
			List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(schematic);
            for (int i = 0; i < selectedDataHandlers.Count; i++)
            {
				if (null != selectedDataHandlers[i])
				{
					// get the game objects
					if (onlyGameObjects)
					{
						selectedDataHandlers[i].GetOnlyGameObjects(key, ref foundList);
					}
					else
					{
						selectedDataHandlers[i].GetGameObjects(key, ref foundList);
					}
				}
            }
			// The handler list goes back to its pool once the objects are collected and is not
			// touched afterwards.
			Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);

            // Both branches hand the two lists back to the pool before calling NodeFinished, so
            // neither list may be used after this point.
            if (Check(foundList, objects))
            {
                Maki.Pooling.GameObjectLists.Add(objects);
                Maki.Pooling.GameObjectLists.Add(foundList);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(objects);
                Maki.Pooling.GameObjectLists.Add(foundList);
                schematic.NodeFinished(nextFail);
            }
        }

        // Null entries in list are ignored. With One, the first contained object returns true;
        // with All, the first missing object returns false. For example, take list [A, null, B]
        // with foundList holding only B: One skips A and null, finds B and returns true, while All
        // stops at A and returns false. An empty list always returns false, but a non-empty list
        // of only nulls returns true for All.
        private bool Check(List<GameObject> foundList, List<GameObject> list)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (null != list[i])
                    {
                        if (foundList.Contains(list[i]))
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else if (Needed.All == needed)
                        {
                            return false;
                        }
                    }
                }

                if (Needed.All == needed)
                {
                    return true;
                }
            }

            return false;
        }

		public override string GetNodeDetails()
		{
			return selectedData.ToString() + ": " + usedObject.ToString();
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
