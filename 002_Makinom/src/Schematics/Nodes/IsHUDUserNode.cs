/*
 * Tests whether the selected game objects are users of one HUD and continues with the success or
 * failure slot. Execute fetches the objects, runs Check on them, then returns the list to the
 * shared pool before finishing the node.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is HUD User", "Checks if a game object is used as a HUD's user.\nIf the check is valid, 'Success'is executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]{"UI/HUD", "Check/UI"})]
	public class IsHUDUserNode: BaseSchematicCheckNode
	{
		[EditorHelp("HUD", "Select the HUD that will be checked.", "")]
		[EditorInfo(DataType.HUD)]
		public int hudID = 0;
		
		[EditorHelp("Needed", "Either all or only one of the objects must be the HUD's user.", "")]
		[EditorInfo(separator=true, titleLabel="HUD User Object", isEnumToolbar=true, toolbarWidth=75)]
		public Needed needed = Needed.All;
		
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void SetData (DataObject data)
		{
			base.SetData (data);
			
			// The selection's settings are stored under the "userObject" key and are loaded only
			// when that entry is present; otherwise the selection keeps its defaults.
			if (data.Contains<DataObject>("userObject"))
			{
				usedObject.SetData(data.GetFile("userObject"));
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			
			if (Check (list))
			{
				// The list is pooled, so it goes back to the pool only after Check has run, and it
				// is not used again afterwards.
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool Check(List<GameObject> list)
		{
			HUD h = Maki.GUI.GetHUD(hudID);
			
			if (h != null)
			{
				// With All, [user, null] fails at the null entry; with Any, [null, user] skips the
				// null and succeeds at the user. An empty list passes All and fails Any, and a
				// missing HUD always fails.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && h.IsUser(list[i]))
					{
						if (Needed.Any == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
				
				if (needed == Needed.All)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public override string GetNodeDetails ()
		{
			return Maki.HUDs.GetName(hudID) + ": " + usedObject;
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
}
