/*
 * Calls a function through reflection and picks the success or fail link from its result, all
 * within one Execute call. A static function is checked once with no target; otherwise the
 * selected objects are checked in order and the first one that passes decides success. Empty class
 * or function names, an empty selection or no passing object all lead to the fail link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;
using Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Function", "Uses reflection to call a function in a component and check the return value.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Function", "Check/Function")]
	public class CheckFunctionNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel="Function Settings"), EditorHelp("Is Static", "A static function will be called.", "")]
		public bool isStatic = false;
		public SchematicCheckMethod method = new SchematicCheckMethod();
		[EditorInfo(separator=true, titleLabel="Target Object"), EditorLayout("isStatic", false, endCheckGroup=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData (DataObject data)
		{
			base.SetData(data);

			// Loads the object selection from a stored "onObject" data block.
			if(data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}
			
		public override void Execute (Schematic schematic)
		{
			bool success = false;
			if(method.className != "" && method.functionName != "")
			{
				if(isStatic)
				{
					success = method.Check(null, schematic, true);
				}
				else
				{
					List<GameObject> list = usedObject.GetObjects(schematic);
					for(int i=0; i<list.Count; i++)
					{
						// Null entries are skipped. For example, with results false, true, false
						// the loop stops at the second object, and the third is never called.
						if(list[i] != null)
						{
							if(method.Check(list[i], schematic, false))
							{
								success = true;
								break;
							}
						}
					}
					// The list lives only within this call and goes back to the pool afterwards.
					Maki.Pooling.GameObjectLists.Add(list);
				}
			}

			if(success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			return (isStatic ? "static " : usedObject + ": ") + method;
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.functionNodeColor;
			}
		}
	}
}
