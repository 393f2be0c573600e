/*
 * Changes configured fields or properties through reflection, either once statically or on each
 * selected object in turn. Execute gathers a pooled object list, and Continue steps through it,
 * waiting between objects through StartContinue when a delay is set. The list and cursor live in
 * fields, so runs must not overlap, and Execute hands any leftover list back to the pool. With
 * "Wait Between" off, the schematic continues after the first object while the rest are still
 * being changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;
using Makinom;
using Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Change Fields", "Uses reflection to change fields or properties of a component.", ""), NodeInfo("Function")]
	public class ChangeFieldsNode : BaseSchematicNode
	{
		[EditorHelp("Is Static", "Static fields or properties will be changed.", "")]
		public bool isStatic = false;
		[EditorInfo(separator=true, titleLabel="Field Settings")]
		public SchematicChangeFields fields = new SchematicChangeFields();
		[EditorInfo(separator=true, titleLabel="Object"), EditorLayout("isStatic", false)]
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
				// This local is separate from the field; only timeBetweenValue is replaced.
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
			// Needs a class name and at least one field entry; otherwise nothing is changed and
			// the node just continues.
			if(fields.className != "" && fields.field.Length > 0)
			{
				if(isStatic)
				{
					// Static changes use no target, finish immediately and ignore the delay and
					// wait options.
					fields.Change(null, schematic, true);
					schematic.NodeFinished(next);
				}
				else
				{
					// A leftover list from an unfinished earlier run is returned to the pool
					// before it is replaced.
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
				fields.Change(list[index], schematic, false);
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
					// With zero delay, every remaining object is changed synchronously within this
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
				// once per run.
				if(waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}
		
		public override string GetNodeDetails()
		{
			return (isStatic ? "static " : usedObject + ": ") + fields;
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
