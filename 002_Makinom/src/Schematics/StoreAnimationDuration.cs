/*
 * Optionally stores the duration of a played animation (in seconds) into a float variable, for
 * the animation nodes (legacy, mecanim, animation template). The variable is changed with the
 * selected operator, e.g. Set or Add.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics
{
	public class StoreAnimationDuration : BaseData
	{
		[EditorHelp("Store Duration", "Store the duration of the animation into a float variable.", "")]
		public bool store = false;

		[EditorInfo(titleLabel = "Duration Variable")]
		[EditorLayout("store", true, autoInit = true)]
		public SchematicVariableSet variable;

		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the duration to the current value of the variable.\n- Sub: Subtracts the duration from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the duration.\n- Divide: Divides the current value of the variable by the duration.\n- Modulo: Uses the modulo operator, current value of the variable % the duration.\n- Power Of: The current variable value to the power of the duration.\n- Log: The current variable value is used in a logarithmic calculation with the duration as base.\n- Set: Sets the current variable value to the duration.", "")]
		[EditorLayout(endCheckGroup = true)]
		public FloatOperator floatOperator = FloatOperator.Set;

		public StoreAnimationDuration()
		{
		}

		/// <summary>
		/// Stores the duration into the variable of every handler the variable settings select,
		/// when storing is enabled.
		/// </summary>
		public void Store(Schematic schematic, float duration)
		{
			if(store && variable != null)
			{
				string key = variable.key.GetValue(schematic);
				List<VariableHandler> handlers = variable.GetHandlers(schematic);
				for(int i = 0; i < handlers.Count; i++)
				{
					if(handlers[i] != null)
					{
						variable.ChangeFloat(schematic, handlers[i], key, duration, floatOperator);
					}
				}
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
		}

		public override string ToString()
		{
			return store && variable != null ? variable.ToString() : "";
		}
	}
}
