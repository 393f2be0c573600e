/*
 * Calls a configured function through reflection, either once as a static call or once for each
 * selected object. For objects, Execute gathers a pooled list and Continue walks it one object per
 * call, scheduling itself with StartContinue when a delay is set. The list and cursor are kept in
 * fields, so one run must end before the next begins, and Execute returns any leftover list to the
 * pool first. With "Wait Between" off, the schematic moves on after the first call while the
 * remaining calls continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;
using Makinom;
using Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Call Function", "Uses reflection to call a function in a component.", ""), NodeInfo("Function")]
	public class CallFunctionNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Function Settings"), EditorHelp("Is Static", "A static function is called, i.e. it doesn't require a component attached to a game object.", "")]
		public bool isStatic = false;
		public SchematicCallFunction method = new SchematicCallFunction();
		[EditorInfo(separator=true, titleLabel="Target Object"), EditorLayout("isStatic", false)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between adding a component to two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp("Wait Between", "Wait for all objects to add a component before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", ""), EditorLayout(endCheckGroup=true)]
		public bool waitBetween = true;
		
		/// <summary>
		/// Pooled list for the current run; null between runs.
		/// </summary>
		private List<GameObject> list;
		
		private int index = 0;
		private float tmpTimeBetween = 0;

		public override void SetData (DataObject data)
		{
			base.SetData(data);

			if(data.Contains<float>("timeBetween"))
			{
				// This local is separate from the field; only timeBetweenValue changes.
				float tmpTimeBetween = 0;
				data.Get<float>("timeBetween", ref tmpTimeBetween);
				timeBetweenValue = new SchematicFloat(tmpTimeBetween);
			}
			// Loads the object selection from an "onObject" data block when one is stored.
			if(data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}
			
		public override void Execute (Schematic schematic)
		{
			// Unless both a class name and a function name are set, nothing is called and the node
			// just continues.
			if(method.className != "" && method.functionName != "")
			{
				if(isStatic)
				{
					// A static call takes no target, finishes at once and ignores the delay and
					// wait options.
					method.Call(null, schematic, true);
					schematic.NodeFinished(next);
				}
				else
				{
					// A leftover list from an unfinished earlier run goes back to the pool before
					// it is replaced.
					if(list != null)
					{
						Maki.Pooling.GameObjectLists.Add(list);
					}
					list = usedObject.GetObjects(schematic);

					index = 0;
					if(list.Count > 0)
					{
						tmpTimeBetween = timeBetweenValue.GetValue(schematic);
						Continue(schematic);
						if(!waitBetween)
						{
							// Continues after the first object, while later calls still run on
							// their schedule.
							schematic.NodeFinished(next);
						}
					}
					else
					{
						Maki.Pooling.GameObjectLists.Add(list);
						list = null;
						schematic.NodeFinished(next);
					}
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override void Continue (Schematic schematic)
		{
			// Null entries are skipped, but they still advance the cursor.
			if(list[index] != null)
			{
				method.Call(list[index], schematic, false);
			}
			index++;

			if(index < list.Count)
			{
				if(tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					// With zero delay, all remaining objects are handled synchronously in this
					// chain of calls.
					Continue(schematic);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				// This finishes only when Execute did not already do so, so the next link runs
				// exactly once per run.
				if(waitBetween)
				{
					schematic.NodeFinished(next);
				}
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
