/*
 * Describes a value bar by a current value, an optional separate displayed value, and a minimum
 * and maximum, all resolved from a data call when the bar is drawn. RegisterChanges hooks a
 * refresh callback onto the variable handlers behind those values, so the bar redraws when they
 * change. Create clears the label list before the bar fills it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using UnityEngine.UI;

namespace Makinom.UI
{
	public class ValueBarHUD : BaseData
	{
		[EditorHelp("Display Value", "The displayed value of the bar.", "")]
		[EditorLayout("useDisplayValue", true, endCheckGroup = true, autoInit = true)]
		public FloatValue displayValue = null;
		
		[EditorHelp("Value", "The current value the bar represents.", "")]
		public FloatValue value = new FloatValue();
		
		[EditorHelp("Use Display Value", "Use a different value as displayed value.\nThis allows displaying positive and negative changes to the actual value ('Value' setting).", "")]
		[EditorInfo(separator = true)]
		public bool useDisplayValue = false;
		
		[EditorHelp("Minimum Value", "The minimum value (lower limit) of the value bar.", "")]
		[EditorInfo(separator = true)]
		public FloatValue minValue = new FloatValue();
		
		[EditorHelp("Maximum Value", "The maximum value (upper limit) of the value bar.", "")]
		[EditorInfo(separator = true)]
		public FloatValue maxValue = new FloatValue();
		
		[EditorInfo(separator = true, titleLabel = "Value Bar Settings")]
		public ValueBar bar = new ValueBar();

		public List<VariableHandler> GetUsedHandlers(DataCall call)
		{
			// The list comes from a pool, and RegisterChanges returns it there when done.
			List<VariableHandler> res = Maki.Pooling.VariableHandlerLists.Get();
			
			value.GetUsedHandlers(ref res, call);
			if(useDisplayValue)
			{
				displayValue.GetUsedHandlers(ref res, call);
			}
			minValue.GetUsedHandlers(ref res, call);
			maxValue.GetUsedHandlers(ref res, call);
			
			return res;
		}
		
		public void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList)
		{
			List<VariableHandler> res = GetUsedHandlers(call);
			
			if(res != null)
			{
				for(int i=0; i<res.Count; i++)
				{
					// The shared unregister list stops the same refresh being subscribed twice to
					// a handler used by several values or elements, and records every subscribed
					// handler.
					if(!unregisterList.Contains(res[i]))
					{
						res[i].Changed += new NotifyChanged(refresh);
						
						unregisterList.Add(res[i]);
					}
				}
				
				Maki.Pooling.VariableHandlerLists.Add(res);
			}
		}
		
		public void Create(ref List<BaseLabel> label, Rect displayBounds, DataCall call)
		{
			float val = value.GetValue(call);
			
			ArrayHelper.GetBlank(ref label);
			
			// Without a display value, the current value fills both slots.
			bar.Create(ref label, displayBounds, call, val, useDisplayValue ? displayValue.GetValue(call) : val, minValue.GetValue(call), maxValue.GetValue(call));
		}
	}
}
