/*
 * Applies one float property of every Light found through usedObject and scope. It can set the
 * value directly, stop a running fade, or start a fade, flash or blink. Execute collects the
 * lights, reads the time between and the value once, and hands the first light to Continue.
 * Continue handles one light per call, then recurses, defers itself through
 * schematic.StartContinue, or finishes the node. Fade and Stop build the same FieldSource key for
 * a light and property, which lets Stop find a fade that Fade started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Change Light Float", "Changes or fades a float value of a light, e.g. intensity or spot angle.", "")]
	[NodeInfo("Game Object/Light")]
	public class ChangeLightFloatNode : BaseSchematicNode
	{
		/// <summary>
		/// Builds the fade passed to Maki.Fade in Fade; its time value is also the wait length used
		/// at the end of Continue when wait is enabled.
		/// </summary>
		[EditorLayout( autoInit = true, endCheckGroup = true )]
		public SchematicFadeFloatSettings fadeSettings;

		[EditorHelp("Float Type", "Select the float value of light that will be changed:\n- Bounce Intensity: The multiplier that defines the strength of the bounce lighting.\n- Cookie Size: The size of the directional light's cookie.\n- Intensity: The intensity of a light is multiplied with the light color.\n- Range: The range of the light.\n- Shadow Bias: Shadow mapping constant bias.\n- Shadow Custom Resolution: The custom resolution of the shadow map.\n- Shadow Near Plane: Near plane value to use for shadow frustums.\n- Shadow Normal Bias: \tShadow mapping normal-based bias.\n- Shadow Strength: Strength of light's shadows.\n- Spot Angle: The angle of the light's spotlight cone in degrees.", "")]
		public LightFloatType type = LightFloatType.Intensity;

		[EditorHelp("Fade", "Select if and how the float value will be faded over time:\n- None: The value is set directly.\n- Stop: The value stops fading.\n- Fade: The value is faded to the value.\n- Flash: The value is flashed, i.e. half of the time it'll fade to the value, half ot the time it will fade back.\n- Blink: The value starts blinking.", "")]
		[EditorInfo( separator = true )]
		public FadeType fadeType = FadeType.None;

		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed.", "")]
		[EditorLayout(
			"fadeType", FadeType.Fade,
			"fadeType", FadeType.Flash,
			"fadeType", FadeType.Blink,
			needed = Needed.One )]
		public bool wait = false;

		/// <summary>
		/// Read once per run into tmpValue, which Set writes; Fade does not use tmpValue.
		/// </summary>
		[EditorHelp("Value", "The value that will be used.", "")]
		[EditorLayout(
			"fadeType", FadeType.None,
			endCheckGroup = true )]
		public SchematicFloat value = new SchematicFloat();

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
		/// Lights of the current run, filled in Execute and set back to null after the last light
		/// is handled; index points at the light Continue handles next.
		/// </summary>
		List<Light> list;
		int         index         = 0;

		/// <summary>
		/// Cached in Execute so every light in one run gets the same delay and value, even across
		/// deferred Continue calls.
		/// </summary>
		float       tmpTimeBetween = 0f;
		float       tmpValue       = 0f;

		/// <summary>
		/// Resets index, fetches the lights and starts the loop. With no lights the node goes
		/// straight to next.
		/// </summary>
		public override void Execute( Schematic schematic )
		{
			index = 0;
			list = usedObject.GetAllComponents<Light>( schematic, scope );
			if( list.Count > 0 )
			{
				tmpTimeBetween = timeBetweenValue.GetValue( schematic );
				tmpValue = value.GetValue( schematic );
				Continue( schematic );

				// Continue finishes the node itself only when waitBetween is true, so this is the
				// single NodeFinished call otherwise. With a time between of 0, the loop has
				// already reached every light before this runs.
				if( !waitBetween )
				{
					schematic.NodeFinished( next );
				}
			}
			else
			{
				// Nothing to change; list is cleared just as Continue clears it after the last
				// light.
				list = null;
				schematic.NodeFinished( next );
			}
		}

		/// <summary>
		/// Handles list[index], advances index, then picks how to reach the next light. Example:
		/// three lights with a time between of 0.5 give the first change on Execute, the second 0.5
		/// s later via StartContinue and the third 0.5 s after that; with 0, all three change in
		/// one chain of direct recursion.
		/// </summary>
		public override void Continue( Schematic schematic )
		{
			// Null entries are skipped but still advance index, so the loop still ends at
			// list.Count.
			if( list[index] != null )
			{
				// Flash and Blink go to Fade together with Fade itself; Stop ends a running fade
				// instead of changing the value.
				if( fadeType == FadeType.None )
				{
					Set( list[index], schematic );
				}
				else
				if( FadeType.Stop == fadeType )
				{
					Stop( list[index], schematic );
				}
				else
				{
					Fade( list[index], schematic );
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
				// Resetting here leaves the node ready for the next Execute.
				list = null;
				index = 0;

				// When waitBetween is false, Execute has already finished the node, so nothing
				// more is done here.
				if( waitBetween )
				{
					// Only the fading types wait: the next node starts after fadeSettings.time,
					// counted from when the last light was handled.
					if( wait && ( FadeType.Fade == fadeType || FadeType.Flash == fadeType || FadeType.Blink == fadeType ) )
					{
						schematic.StartTime( fadeSettings.time.GetValue( schematic ), next );
					}
					else
					{
						schematic.NodeFinished( next );
					}
				}
			}
		}

		/// <summary>
		/// Registers a fade with Maki.Fade for the chosen property, starting from the light's
		/// current value and writing each step back through the lambda. The lambda's value
		/// parameter shadows the node's value field, so it holds the faded number. A type outside
		/// the chain registers nothing.
		/// </summary>
		void Fade( Light light, Schematic schematic )
		{
			if( type == LightFloatType.BounceIntensity )
			{
				// The key string names the Light property; Stop must build the identical key to
				// remove this fade.
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "bounceIntensity" ),
					fadeSettings.Create( fadeType,
						light.bounceIntensity,
						value =>
						{
							light.bounceIntensity = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.CookieSize == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "cookieSize" ),
					fadeSettings.Create( fadeType,
						light.cookieSize,
						value =>
						{
							light.cookieSize = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.Intensity == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "intensity" ),
					fadeSettings.Create( fadeType,
						light.intensity,
						value =>
						{
							light.intensity = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.Range == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "range" ),
					fadeSettings.Create( fadeType,
						light.range,
						value =>
						{
							light.range = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.ShadowBias == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "shadowBias" ),
					fadeSettings.Create( fadeType,
						light.shadowBias,
						value =>
						{
							light.shadowBias = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.ShadowCustomResolution == type )
			{
				// Resolution is an int property: the start value widens to float, and each faded
				// step is cast back, truncating toward zero, so 511.9 becomes 511.
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "shadowCustomResolution" ),
					fadeSettings.Create( fadeType,
						light.shadowCustomResolution,
						value =>
						{
							light.shadowCustomResolution = (int)value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.ShadowNearPlane == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "shadowNearPlane" ),
					fadeSettings.Create( fadeType,
						light.shadowNearPlane,
						value =>
						{
							light.shadowNearPlane = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.ShadowNormalBias == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "shadowNormalBias" ),
					fadeSettings.Create( fadeType,
						light.shadowNormalBias,
						value =>
						{
							light.shadowNormalBias = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.ShadowStrength == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "shadowStrength" ),
					fadeSettings.Create( fadeType,
						light.shadowStrength,
						value =>
						{
							light.shadowStrength = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
			else
			if( LightFloatType.SpotAngle == type )
			{
				Maki.Fade.AddFloat( new Reflection.FieldSource( light, "spotAngle" ),
					fadeSettings.Create( fadeType,
						light.spotAngle,
						value =>
						{
							light.spotAngle = value;
						},
						schematic.GetDeltaTime,
						schematic ) );
			}
		}

		/// <summary>
		/// Removes the fade for this light and property, using the same FieldSource key that Fade
		/// registers.
		/// </summary>
		void Stop( Light light, Schematic schematic )
		{
			if( type == LightFloatType.BounceIntensity )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "bounceIntensity" ) );
			}
			else
			if( LightFloatType.CookieSize == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "cookieSize" ) );
			}
			else
			if( LightFloatType.Intensity == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "intensity" ) );
			}
			else
			if( LightFloatType.Range == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "range" ) );
			}
			else
			if( LightFloatType.ShadowBias == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "shadowBias" ) );
			}
			else
			if( LightFloatType.ShadowCustomResolution == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "shadowCustomResolution" ) );
			}
			else
			if( LightFloatType.ShadowNearPlane == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "shadowNearPlane" ) );
			}
			else
			if( LightFloatType.ShadowNormalBias == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "shadowNormalBias" ) );
			}
			else
			if( LightFloatType.ShadowStrength == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "shadowStrength" ) );
			}
			else
			if( LightFloatType.SpotAngle == type )
			{
				Maki.Fade.RemoveFloat( new Reflection.FieldSource( light, "spotAngle" ) );
			}
		}

		/// <summary>
		/// Writes tmpValue straight to the chosen property with no fade; like Fade, it does nothing
		/// for a type outside the chain.
		/// </summary>
		void Set( Light light, Schematic schematic )
		{
			if( type == LightFloatType.BounceIntensity )
			{
				light.bounceIntensity = tmpValue;
			}
			else
			if( LightFloatType.CookieSize == type )
			{
				light.cookieSize = tmpValue;
			}
			else
			if( LightFloatType.Intensity == type )
			{
				light.intensity = tmpValue;
			}
			else
			if( LightFloatType.Range == type )
			{
				light.range = tmpValue;
			}
			else
			if( LightFloatType.ShadowBias == type )
			{
				light.shadowBias = tmpValue;
			}
			else
			if( LightFloatType.ShadowCustomResolution == type )
			{
				// The cast truncates toward zero, so 255.7 sets a resolution of 255.
				light.shadowCustomResolution = (int)tmpValue;
			}
			else
			if( LightFloatType.ShadowNearPlane == type )
			{
				light.shadowNearPlane = tmpValue;
			}
			else
			if( LightFloatType.ShadowNormalBias == type )
			{
				light.shadowNormalBias = tmpValue;
			}
			else
			if( LightFloatType.ShadowStrength == type )
			{
				light.shadowStrength = tmpValue;
			}
			else
			if( LightFloatType.SpotAngle == type )
			{
				light.spotAngle = tmpValue;
			}
		}

		/// <summary>
		/// Editor summary: the object selection followed by the chosen float type.
		/// </summary>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + type;
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
