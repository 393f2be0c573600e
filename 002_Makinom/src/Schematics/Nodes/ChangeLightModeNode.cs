/*
 * Switches one mode setting of every selected Light: its type, lightmap bake type, render mode,
 * shadow resolution or shadow casting. Execute gathers the lights and caches the time between.
 * Continue sets one light per call, then recurses, defers through schematic.StartContinue, or
 * finishes the node. The list and index fields carry a run across deferred calls, and SetData
 * reads one extra stored key into the bake type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Change Light Mode", "Changes the mode of a light.\nYou can change the light type, lightmapping mode, render mode, shadow resolution and shadows.", "")]
	[NodeInfo("Game Object/Light")]
	public class ChangeLightModeNode : BaseSchematicNode
	{
		[EditorHelp("Change Mode", "Select what will be changed:\n- Light Type: The type of the light.\n- Lightmap Bake Type: The lightmap bake type of the light.\n- Render Mode: How the light is rendered.\n- Shadow Resolution: The resolution of the shadow map.\n- Light Shadows: How the light casts shadows.", "")]
		public LightModeType type = LightModeType.LightType;

		/// <summary>
		/// Each of the five mode fields is shown only when type matches its mode, and Continue
		/// reads only the one that matches.
		/// </summary>
		[EditorHelp("Light Type", "Select the type of light that will be used.", "")]
		[EditorLayout(
			"type", LightModeType.LightType,
			endCheckGroup = true )]
		public LightType lightType = LightType.Spot;

		[EditorHelp("Lightmap Bake Type", "Select the lightmap bake type that will be used.", "")]
		[EditorLayout(
			"type", LightModeType.LightmapBakeType,
			endCheckGroup = true )]
		public LightmapBakeType lightmapBakeType = LightmapBakeType.Realtime;

		[EditorHelp("Render Mode", "Select the render mode that will be used.", "")]
		[EditorLayout(
			"type", LightModeType.RenderMode,
			endCheckGroup = true )]
		public LightRenderMode renderMode = LightRenderMode.Auto;

		[EditorHelp("Shadow Resolution", "Select the shadow resolution mode that will be used.", "")]
		[EditorLayout(
			"type", LightModeType.ShadowResolution,
			endCheckGroup = true )]
		public UnityEngine.Rendering.LightShadowResolution shadowresolution = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;

		[EditorHelp("Light Shadows", "Select the shadow mode that will be used.", "")]
		[EditorLayout(
			"type", LightModeType.LightShadows,
			endCheckGroup = true )]
		public LightShadows lightShadows = LightShadows.None;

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

		/// <summary>
		/// After the base load, an int stored under "lightmappingMode" is read into
		/// lightmapBakeType, overwriting whatever base.SetData put there.
		/// </summary>
		public override void SetData( DataObject data )
		{
			base.SetData( data );
			if( data.Contains<int>( "lightmappingMode" ) )
			{
				data.Get( "lightmappingMode", ref lightmapBakeType );
			}
		}

		/// <summary>
		/// With no lights the node finishes at once. With waitBetween false, it finishes after the
		/// first light while the rest follow on their delays.
		/// </summary>
		public override void Execute( Schematic schematic )
		{
			index = 0;
			list = usedObject.GetAllComponents<Light>( schematic, scope );
			if( list.Count > 0 )
			{
				tmpTimeBetween = timeBetweenValue.GetValue( schematic );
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
		/// Applies the selected mode to list[index], skipping null entries but still advancing.
		/// With a time between of 0 and four lights, all four change within this one call through
		/// recursion before the node finishes.
		/// </summary>
		public override void Continue( Schematic schematic )
		{
			if( list[index] != null )
			{
				if( type == LightModeType.LightType )
				{
					list[index].type = lightType;
				}
				else
				if( LightModeType.LightmapBakeType == type )
				{
					list[index].lightmapBakeType = lightmapBakeType;
				}
				else
				if( LightModeType.RenderMode == type )
				{
					list[index].renderMode = renderMode;
				}
				else
				if( LightModeType.ShadowResolution == type )
				{
					list[index].shadowResolution = shadowresolution;
				}
				else
				if( LightModeType.LightShadows == type )
				{
					list[index].shadows = lightShadows;
				}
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

				// The next node is finished here only when waitBetween is true; otherwise Execute
				// already did it, so the node is never finished twice.
				if( waitBetween )
				{
					schematic.NodeFinished( next );
				}
			}
		}

		/// <summary>
		/// Shows the value that matches type, such as ": LightType = Spot" after the selection
		/// text. The bare fallback is reached only if type matches none of the five modes.
		/// </summary>
		public override string GetNodeDetails()
		{
			if( type == LightModeType.LightType )
			{
				return usedObject + ": " + type + " = " + lightType;
			}
			else
			if( LightModeType.LightmapBakeType == type )
			{
				return usedObject + ": " + type + " = " + lightmapBakeType;
			}
			else
			if( LightModeType.RenderMode == type )
			{
				return usedObject + ": " + type + " = " + renderMode;
			}
			else
			if( LightModeType.ShadowResolution == type )
			{
				return usedObject + ": " + type + " = " + shadowresolution;
			}
			else
			if( LightModeType.LightShadows == type )
			{
				return usedObject + ": " + type + " = " + lightShadows;
			}

			return usedObject + ": " + type;
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
