/*
 * Schematic check node that resolves a selection of game objects and tests each one against a
 * single UNET condition through NetworkHelper.CheckGameObject. Execute gets the list from
 * usedObject and evaluates it in DoCheck according to the Needed mode. It then returns the list to
 * the pooled game object lists and continues at next or nextFail. SetData also reads the object
 * selection from an 'onObject' sub-file when the stored data has one.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Network Object", "Checks a game object for UNET networking conditions.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Networking/Networking", "Game Object/Game Object", "Check/Networking")]
	public class CheckNetworkObjectNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Object", "Check the game object for UNET networking conditions:\n- None: No check.\n- Has Authority: The game object must be the authoritative version of the object in the distributed network application.\n- Is Local Player: The game object must represent the player in the local application.\n- Is Client: Running as a client and the game object was spawned by a server.\n- Is Server: Running as a server which spawned the game object.")]
		public NetworkObjectCheckType check = NetworkObjectCheckType.None;
		
		[EditorInfo(separator=true, titleLabel="Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Needed", "Either all or only one of the game objects must exist.")]
		[EditorInfo(isEnumToolbar=true, toolbarWidth=75)]
		public Needed needed = Needed.One;
		
		public CheckNetworkObjectNode()
		{
		
		}
		
		public override void SetData(DataObject data)
        {
			base.SetData(data);
            // When the stored data has an 'onObject' sub-file, the selection is read from it after
            // the base data is applied.
            if(data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			if(DoCheck(list))
			{
				// The list is handed back to the pool in both branches before continuing, so it
				// must not be used after this point.
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}
		
		/// <summary>
		/// An empty list returns false in both modes. With Needed.One the result is true at the
		/// first passing object. With Needed.All the result is false at the first failing object
		/// and true only if the loop completes. Example: of three objects only the second passes,
		/// so One gives true and All gives false.
		/// </summary>
		private bool DoCheck(List<GameObject> list)
		{
			if(list.Count > 0)
			{
				for(int i=0; i<list.Count; i++)
				{
					if(NetworkHelper.CheckGameObject(list[i], check))
					{
						if(Needed.One == needed)
						{
							return true;
						}
					}
					else if(needed == Needed.All)
					{
						return false;
					}
				}
				if(needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + check.ToString();
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
