/*
 * Sets the culling mask of every selected Light to one layer mask. Execute gathers the lights,
 * caches the delay and the mask, and starts Continue. Continue writes one light per call, then
 * recurses, defers through schematic.StartContinue, or finishes the node. waitBetween decides
 * whether the next node waits for the last light or starts right after the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Light Culling Mask", "Changes the culling mask of a light.", "")]
	[NodeInfo("Game Object/Light")]
	public class LightCullingMaskNode : BaseSchematicNode
	{
		[EditorHelp("Culling Mask", "The layers the light's culling mask will be set to.", "")]
		public SchematicFloat cullingMask = new SchematicFloat( typeof( SchematicFloat_LayerMaskType ) );

		[EditorInfo(separator = true, titleLabel = "Light Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorHelp("Time Between (s)", "The time in seconds between changing two lights.\nOnly used if greater than 0 and more than one object will be used.", "")]
		[EditorInfo(
			 separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all lighs to be changed before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		/// <summary>
		/// Run state kept between Execute and deferred Continue calls; list is null outside a run.
		/// </summary>
		List<Light> list;
		int         index         = 0;

		float       tmpTimeBetween = 0f;
		int         tmpMask        = 0;

		public override void Execute( Schematic schematic )
		{
			index = 0;
			list = usedObject.GetAllComponents<Light>( schematic, scope );
			if( list.Count > 0 )
			{
				tmpTimeBetween = timeBetweenValue.GetValue( schematic );
				// Evaluated once, so every light in the run gets the same mask; the cast truncates
				// any fraction toward zero.
				tmpMask = (int)cullingMask.GetValue( schematic );
				Continue( schematic );

				if( !waitBetween )
				{
					schematic.NodeFinished( next );
				}
			}
			else
			{
				list = null;
				schematic.NodeFinished( next );
			}
		}

		/// <summary>
		/// Null entries are skipped but still advance index. Example: two lights with a time
		/// between of 1 and waitBetween false: the next node starts after the first mask change,
		/// and the second light changes one second later.
		/// </summary>
		public override void Continue( Schematic schematic )
		{
			if( list[index] != null )
			{
				list[index].cullingMask = tmpMask;
			}

			index++;
			if( index < list.Count )
			{
				if( tmpTimeBetween > 0f )
				{
					schematic.StartContinue( tmpTimeBetween, this );
				}
				else
				{
					Continue( schematic );
				}
			}
			else
			{
				list = null;
				index = 0;

				// Only this branch finishes the node when waitBetween is true; otherwise Execute
				// already did.
				if( waitBetween )
				{
					schematic.NodeFinished( next );
				}
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + cullingMask;
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
