/*
 * Color fade settings of schematic nodes (e.g. Change Color): like FadeColorSettings, but the time
 * is a schematic value. StartFade resolves the settings for a schematic and registers a FadeColor
 * (or, for float material properties, a FadeFloat on the alpha values) with Maki.Fade, keyed by the
 * faded object and member, so a new fade on the same target replaces the old one.
 */
using UnityEngine;
using Makinom.Reflection;

namespace Makinom.Schematics
{
	public class SchematicFadeColorSettings : BaseData
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.\nFlashing and blinking use half of the time to fade to the color and half of the time to fade back.", "")]
		public SchematicFloat time = new SchematicFloat(0.5f);

		[EditorHelp("Interpolation", "The interpolation used for fading.", "")]
		public EaseType interpolation = EaseType.Linear;

		[EditorHelp("Fade Alpha", "The alpha value of the color will be faded.", "")]
		[EditorInfo(separator = true)]
		public bool alpha = true;

		[EditorHelp("Fade Red", "The red value of the color will be faded.", "")]
		public bool red = true;

		[EditorHelp("Fade Green", "The green value of the color will be faded.", "")]
		public bool green = true;

		[EditorHelp("Fade Blue", "The blue value of the color will be faded.", "")]
		public bool blue = true;

		[EditorHelp("Fade From Current", "The fade starts from the current color.\nIf disabled, the fade starts from the defined start color.", "")]
		[EditorInfo(separator = true)]
		public bool fromCurrent = true;

		[EditorHelp("Start Color", "The color the fade starts from.", "")]
		[EditorLayout("fromCurrent", false, endCheckGroup = true)]
		public Color startColor = new Color(0, 0, 0, 0);

		[EditorHelp("End Color", "The color the fade ends with.", "")]
		public Color endColor = Color.white;

		public SchematicFadeColorSettings()
		{
		}

		/// <summary>
		/// Older data stored the time as a plain float, which becomes a fixed value.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<float>("time"))
			{
				float tmpTime = 0;
				data.Get<float>("time", ref tmpTime);
				time = new SchematicFloat(tmpTime);
			}
		}

		/// <summary>
		/// The settings with the time resolved for the schematic.
		/// </summary>
		public FadeColorSettings GetSettings(Schematic schematic)
		{
			FadeColorSettings settings = new FadeColorSettings();
			settings.time = time.GetValue(schematic);
			settings.interpolation = interpolation;
			settings.alpha = alpha;
			settings.red = red;
			settings.green = green;
			settings.blue = blue;
			settings.fromCurrent = fromCurrent;
			settings.startColor = startColor;
			settings.endColor = endColor;
			return settings;
		}

		/// <summary>
		/// Fades a color field/property of a component, found through the color field's reflection.
		/// </summary>
		public void StartFade(FadeType type, Component component, ColorField field, Schematic schematic)
		{
			if(component != null && field != null)
			{
				Maki.Fade.AddColor(new FieldSource(component, field.fieldName),
					new FadeColor(field.GetColor(component),
						delegate(Color color) { field.SetColor(component, color); },
						schematic.GetDeltaTime, type, GetSettings(schematic)));
			}
		}

		/// <summary>
		/// Fades a light's color.
		/// </summary>
		public void StartFade(FadeType type, Light light, Schematic schematic)
		{
			if(light != null)
			{
				Maki.Fade.AddColor(new FieldSource(light, "color"),
					new FadeColor(light.color,
						delegate(Color color) { light.color = color; },
						schematic.GetDeltaTime, type, GetSettings(schematic)));
			}
		}

		/// <summary>
		/// Fades a flying text's color.
		/// </summary>
		public void StartFade(FadeType type, Makinom.Behaviours.FlyingText text, Schematic schematic)
		{
			if(text != null)
			{
				Maki.Fade.AddColor(new FieldSource(text, "Color"),
					new FadeColor(text.Color,
						delegate(Color color) { text.Color = color; },
						schematic.GetDeltaTime, type, GetSettings(schematic)));
			}
		}

		/// <summary>
		/// Fades a renderer. A sprite renderer's default color ("_Color", not a float) fades its
		/// color field; otherwise every material (or shared material) that has the property gets its
		/// own fade. A float property fades between the start and end colors' alpha values.
		/// </summary>
		public void StartFade(FadeType type, Renderer renderer, bool shared, string property, bool isFloat, Schematic schematic)
		{
			if(renderer == null)
			{
				return;
			}
			FadeColorSettings settings = GetSettings(schematic);

			if(renderer is SpriteRenderer && !isFloat && property == "_Color")
			{
				SpriteRenderer sprite = (SpriteRenderer)renderer;
				Maki.Fade.AddColor(new FieldSource(sprite, "color"),
					new FadeColor(sprite.color,
						delegate(Color color) { sprite.color = color; },
						schematic.GetDeltaTime, type, settings));
			}
			else
			{
				Material[] materials = shared ? renderer.sharedMaterials : renderer.materials;
				for(int i = 0; i < materials.Length; i++)
				{
					Material material = materials[i];
					if(material != null && material.HasProperty(property))
					{
						if(isFloat)
						{
							Maki.Fade.AddFloat(new FieldSource(material, property),
								new FadeFloat(fromCurrent ? material.GetFloat(property) : startColor.a, endColor.a,
									delegate(float value) { material.SetFloat(property, value); },
									schematic.GetDeltaTime, type, interpolation, settings.time));
						}
						else
						{
							Maki.Fade.AddColor(new FieldSource(material, property),
								new FadeColor(material.GetColor(property),
									delegate(Color color) { material.SetColor(property, color); },
									schematic.GetDeltaTime, type, settings));
						}
					}
				}
			}
		}
	}
}
