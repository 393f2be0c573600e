/*
 * Schematic node that either closes a HUD or calls it and then changes its user objects, and in
 * both cases goes on to the next node. When opening, the HUD is called first and fetched only
 * afterwards, so the user change applies to the HUD that is now shown. The step is skipped if no
 * HUD is returned or user changes are off. The object list gathered from the selection is passed
 * to the HUD and then handed to the shared game object list pool.
 */
using Makinom.Schematics;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Call HUD", "Calls (shows) or closes a HUD.\nA HUD can only be opened once at a time.\nIf an already shown HUD is called, it's users will be updated according to this node's settings.")]
	[NodeInfo ("UI/HUD")]
	public class CallHUDNode : BaseSchematicNode
	{
		[EditorHelp("HUD", "Select the HUD that will be used.")]
		[EditorInfo ((DataType)DataType.HUD)]
		public int hudID = 0;
		[EditorHelp("Close", "Close the HUD.\nIf disabled, the HUD will be opened.")]
		public bool close = false;
		[EditorHelp("Change Users", "Change the HUD user objects.")]
		[EditorInfo(separator = true, titleLabel = "HUD User Object")]
		[EditorLayout ("close", false)]
		public bool changeUsers = true;
		[EditorHelp("Change Type", "Select how the HUD's user objects will be changed:\n- Add: Objects will be added to the HUD's users.\n- Remove: Objects will be removed from the HUD's users.\n- Set: All HUD users will be removed before adding new objects.\n- Clear: All HUD users will be removed, restoring the user settings of the HUD.")]
		[EditorLayout ("changeUsers", true)]
		public ListChangeType changeType = ListChangeType.Clear;
		[EditorLayout ("changeType", ListChangeType.Clear, elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
		public SchematicObjectSelection usedObject;
		
		public override void SetData (DataObject data)
		{
			// Base data is loaded first, so changeType has already been read when the legacy check
			// below runs.
			base.SetData (data);

			//OLD
			if(data.Contains<DataObject>("userObject") && ListChangeType.Clear != changeType)
			{
				usedObject = new SchematicObjectSelection ();
				usedObject.SetData(data.GetFile("userObject"));
			}
		}

		public override void Execute (Schematic schematic)
		{
			if(close) 
			{
				Maki.GUI.CloseHUD(hudID);
			}
			else
			{
				Maki.GUI.CallHUD (hudID);
				HUD hud = Maki.GUI.GetHUD(hudID);
				if(hud != null && changeUsers)
				{
					// Without a selection, a null list goes to ChangeUsers together with the
					// change type, and that same list is then handed to the pool.
					List<GameObject> objects = usedObject != null ? usedObject.GetObjects (schematic) : null;
					hud.ChangeUsers (objects, changeType);
					Maki.Pooling.GameObjectLists.Add(objects);
				}
			}
			schematic.NodeFinished (next);
		}

		//Details
		public override string GetNodeDetails ()
		{
			// Example: for HUD X with user changes and Add, this gives 'Open X, Add ' followed by
			// the selection's text. Clear shows 'Open X, Clear Users', and close shows 'Close X'.
			return close ? "Close " + Maki.HUDs.GetName(hudID) : "Open " + Maki.HUDs.GetName(hudID) + (changeUsers ? (ListChangeType.Clear == changeType ? ", Clear Users" : ", " + changeType + " " + usedObject ) : "");
		}
		
		public override Color EditorColor
		{
			get {
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
}
