/*
 * Shows a flying text, optionally with a number, on each object the selection yields, either all
 * at once or spaced by a delay. Execute gathers a pooled object list and resets the cursor, then
 * Continue walks that list one object per call and schedules itself through StartContinue when a
 * delay is set. The list, the cursor and the cached values live in fields, so one run must end
 * before the next starts, and Execute first returns any leftover list to the pool. With "Wait
 * Between" off, the schematic moves on after the first object while the remaining objects are
 * still shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Show Flying Text", "Displays a flying text notification at the position of an object.", ""), NodeInfo("UI/Dialogue")]
	public class ShowFlyingTextNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between showing flying texts on two objects.\nOnly used if greater than 0 and more than one object is used.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp("Wait Between", "Wait for all objects to display the flying texts before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorHelp("Show Number", "Show a number in the flying text.\nUse % to display the number in the text. The 'Count To Value' option can be used if displaying a number.", ""), EditorInfo(separator=true)]
		public bool showNumber = false;
		[EditorHelp("All Same Number", "All objects display the same number.\nIf disabled, the number will be calculated (e.g. when using a formula) for each object.", "")]
		public bool allSame = true;
		[EditorHelp("Number", "The number value that will be displayed by the flying text (using % in the text).", ""), EditorLayout("showNumber", true, autoInit=true)]
		public SchematicFloat value;
		[EditorHelp("Number Format", "The format the number will be displayed in, e.g.:- 0 displays no decimals\n- 0.0 displays one decimal", ""), EditorLayout(endCheckGroup=true)]
		public string numberFormat = "0";

		[EditorInfo(separator=true)]
		public FlyingTextSettings textSettings = new FlyingTextSettings("");
		
		[EditorInfo("Selected Data Settings", "Use the flying text's game object to change selected data.", ""), EditorHelp("Change Selected Data", "Use the flying text's game object to change selected data.", "")]
		public bool changeSelectedData = false;
		[EditorInfo(endFoldout=true), EditorLayout("changeSelectedData", true, autoInit=true)]
		public SchematicSelectedDataChange dataChange;
		
		/// <summary>
		/// Pooled list of target objects for the current run; it is null between runs and goes back
		/// to Maki.Pooling.GameObjectLists once used up.
		/// </summary>
		private List<GameObject> list;
		/// <summary>
		/// Position in list of the object that Continue handles next.
		/// </summary>
		private int index = 0;
		
		/// <summary>
		/// Number evaluated once per run when all objects show the same number.
		/// </summary>
		private float tmpValue = 0;
		private float tmpTimeBetween = 0;
		/// <summary>
		/// Stays true until the first flying text reaches the selected data change, so only that
		/// one call gets first = true.
		/// </summary>
		private bool first = true;

		public override void SetData (DataObject data)
		{
			base.SetData(data);

			if(data.Contains<float>("timeBetween"))
			{
				// This local is separate from the field of the same name; only timeBetweenValue is
				// replaced, with a fixed value read from the data.
				float tmpTimeBetween = 0;
				data.Get<float>("timeBetween", ref tmpTimeBetween);
				timeBetweenValue = new SchematicFloat(tmpTimeBetween);
			}
		}
			
		public override void Execute (Schematic schematic)
		{
			if(list != null)
			{
				// A run still in progress from an earlier Execute gives its list back to the pool
				// before the list is replaced.
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);

			index = 0;
			first = true;
			if(list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				// Otherwise the number is read per object in Continue, so each object can get its
				// own value.
				if(showNumber && allSame)
				{
					tmpValue = value.GetValue(schematic);
				}
				Continue(schematic);
				if(!waitBetween)
				{
					// Finishing here lets the schematic go on after the first object, while later
					// objects are still shown by scheduled Continue calls.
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

		public override void Continue (Schematic schematic)
		{
			// Null entries are skipped, but they still advance the cursor.
			if(list[index] != null)
			{
				FlyingText flyingText = null;
				if(showNumber)
				{
					flyingText = textSettings.ShowNumber(allSame ? tmpValue : value.GetValue(schematic), numberFormat, list[index]);
				}
				else
				{
					flyingText = textSettings.ShowText("", list[index]);
				}
				if(flyingText != null)
				{
					UseObject(schematic, flyingText.gameObject);
				}
			}
			index++;
			if(index < list.Count)
			{
				// With no delay, the next object is handled by a direct recursive call; for
				// example, three objects with 0 s are all shown within the one Execute call.
				if(tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				// After the last object the list goes back to the pool; NodeFinished is called
				// here only when Execute did not already call it.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				if(waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

		private void UseObject(Schematic schematic, GameObject gameObject)
		{
			if(changeSelectedData)
			{
				dataChange.Change((object)gameObject, schematic, first);
				first = false;
			}
		}

		public override string GetNodeDetails()
		{
			// Shows only the first entry of the text settings' text array.
			return usedObject + ": " + textSettings.text[0];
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
