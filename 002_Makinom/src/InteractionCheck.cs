/*
 * Checks for and triggers available interactions, limited to either any interaction or a list of
 * machine type IDs. Every query goes to the game's interaction registry. With any set, -1 is
 * passed instead of a listed ID. GetFirst picks the first match from the interaction control, from
 * the cursor list, or from one of these followed by the other.
 */
using System.Collections.Generic;
using Makinom;
using UnityEngine;
using System;
using Makinom.Behaviours;

namespace Makinom
{
public class InteractionCheck : BaseData
{
    [EditorHelpAttribute("Machine Type", "Select the machine type that will be used.", "")]
    [EditorInfoAttribute(DataType.InteractionMachineTypeID)]
    [EditorArrayAttribute(false, "Add Machine Type", "Adds a machine type that will be available.", "", "Remove", "Removes this machine type.", "", isHorizontal=true)]
    [EditorLayoutAttribute("any", false, endCheckGroup=true, autoInit=true)]
    public int[] machineTypeID;
    
	[EditorHelpAttribute("Any Interaction", "Any interaction is available.", "")]
	public bool any = true;

    public InteractionCheck()
    {
    }
    
    /// <summary>
    /// Returns true as soon as one listed type has an interaction available. An empty list gives
    /// false.
    /// </summary>
    public bool Check ()
    {
        if (any)
        {
            return Maki.Game.Interactions.Available (-1);
        }
        
        for (int i = 0; i < machineTypeID.Length; i ++)
        {
            if (Maki.Game.Interactions.Available (machineTypeID[i]))
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// A null controller gives false. Otherwise each listed type is tried in order until one
    /// interaction takes place.
    /// </summary>
    public bool Interact (InteractionController ic)
    {
        if (ic != null)
        {
            if (any)
            {
                return ic.Interact (-1);
            }
            
            for (int i = 0; i < machineTypeID.Length; i ++)
            {
                if (ic.Interact (machineTypeID[i]))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A null component is never a match, even when any is true.
    /// </summary>
    public bool IsType (BaseMachineComponent interaction)
    {
        if (interaction != null)
        {
            if (any)
            {
                return true;
            }
            
            for (int i = 0; i < machineTypeID.Length; i ++)
            {
                if (interaction.Type == machineTypeID[i])
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With any set, the list comes straight from the registry. Otherwise a new list is filled with
    /// each type's results, in array order.
    /// </summary>
    public List<BaseMachineComponent> GetAll ()
    {
        if (any)
        {
            return Maki.Game.Interactions.GetAll ();
        }
        else
        {
            List<BaseMachineComponent> l = new List<BaseMachineComponent> ();

            for (int i = 0; i < machineTypeID.Length; i ++)
            {
                Maki.Game.Interactions.Get (machineTypeID [i], ref l);
            }

            return l;
        }
    }
    
    /// <summary>
    /// The order matters for the two "First" sources: the second source is asked only when the
    /// first one finds nothing. If the registry is null, the result is null, whatever the source.
    /// </summary>
    public BaseMachineComponent GetFirst (UI.InteractionHUDSource source)
    {
        BaseMachineComponent first = null;
    
        if (Maki.Game.Interactions != null)
        {
            if (source == UI.InteractionHUDSource.InteractionControl)
            {
                first = GetFirstControl ();
            }
            else if (UI.InteractionHUDSource.Cursor == source)
            {
                first = GetFirstCursor (Maki.Game.Player.GameObject);
            }
            else if (UI.InteractionHUDSource.InteractionControlFirst == source)
            {
                first = GetFirstControl ();
                
                if (first == null)
                    first = GetFirstCursor (Maki.Game.Player.GameObject);
            }
            else if (UI.InteractionHUDSource.CursorFirst == source)
            {
                first = GetFirstCursor (Maki.Game.Player.GameObject);
                
                if (first == null)
                    first = GetFirstControl ();
            }
        }
        
        return first;
    }


	public BaseMachineComponent GetFirstControl ()
    {
		if (Maki.Game.Interactions != null)
		{
	        if (any)
	        {
	            return Maki.Game.Interactions.GetFirstAvailable (-1);
	        }
	        
	        for (int i = 0; i < machineTypeID.Length; i ++)
	        {
	            InteractionMachineComponent im = Maki.Game.Interactions.GetFirstAvailable (machineTypeID[i]);
	            
	            if (im != null)
	            {
	                return im;
	            }
	        }
		}
		return null;
    }
    
    /// <summary>
    /// Walks the cursor interactions in list order. The first one returned must be enabled, must
    /// accept startingObject in CanInteract, and must pass IsType.
    /// </summary>
    public InteractionMachineComponent GetFirstCursor (GameObject startingObject)
    {
        if (Maki.Game.Interactions.CursorInteractions.Count > 0)
        {
            List<InteractionMachineComponent> lMachine = Maki.Game.Interactions.CursorInteractions;

            for (int i = 0; i < lMachine.Count; i ++)
            {
                if (lMachine [i].enabled && lMachine [i].CanInteract (startingObject) && IsType (lMachine [i]))
                {
                    return lMachine [i];
                }
            }
        }
        
        return null;
    }
}
}
