/*
 * The component of a flying text's holder object (created by FlyingTextPositionSettings at the
 * target's position). It shows a text, or a number put into the text for %, above the scene at the
 * holder's screen position: drawn with the settings' GUI skin and text format in the legacy GUI, or
 * as a text object on the first GUI layer with the new UI. A number can count up from a percentage
 * of its value. The target can be flashed. The holder is animated by the settings' schematic, or
 * destroyed after the destroy time when there is none. Color is the text's color (faded by the
 * Change Color node).
 */
using UnityEngine;
using UnityEngine.UI;
using Makinom.Reflection;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class FlyingText : MonoBehaviour
	{
		private FlyingTextSettings settings;

		private string text = "";

		private Color color = Color.white;

		// number display
		private bool isNumber = false;

		private float value = 0;

		private string numberFormat = "0";

		private string numberText = "%";

		private bool counting = false;

		private float countStart = 0;

		private float countTime = 0;

		private Function countEase;

		// display
		private TextFormat textFormat;

		private GUIStyle textStyle;

		private GUIStyle shadowStyle;

		/// <summary>
		/// The new UI text object (null with the legacy GUI).
		/// </summary>
		private RectTransform textObject;

		private Text uiText;

		/// <summary>
		/// The text's color; written to the new UI text at once.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set
			{
				color = value;
				if(uiText != null)
				{
					uiText.color = color;
				}
			}
		}

		/// <summary>
		/// Shows the text (the settings' text with % already replaced) for the target object.
		/// </summary>
		public void ShowText(string text, GameObject gameObject, FlyingTextSettings settings)
		{
			this.isNumber = false;
			this.text = text;
			Show(gameObject, settings);
		}

		/// <summary>
		/// Shows the current language's text with % replaced by the value in the number format;
		/// with count to value, the number counts from the start percentage to the value.
		/// </summary>
		public void ShowNumber(float value, string numberFormat, GameObject gameObject, FlyingTextSettings settings)
		{
			this.isNumber = true;
			this.value = value;
			this.numberFormat = numberFormat;
			this.numberText = settings.text != null && settings.text.Length > 0 ?
				settings.text[Mathf.Clamp(Maki.Game.Language, 0, settings.text.Length - 1)] : "%";

			if(settings.countToValue && settings.countTime > 0)
			{
				this.counting = true;
				this.countStart = value * settings.startCountFrom / 100.0f;
				this.countTime = 0;
				this.countEase = Interpolate.Ease(settings.countInterpolate);
				UpdateNumber(countStart);
			}
			else
			{
				this.counting = false;
				UpdateNumber(value);
			}
			Show(gameObject, settings);
		}

		private void UpdateNumber(float number)
		{
			text = numberText.Replace("%", number.ToString(numberFormat));
			if(uiText != null)
			{
				uiText.text = text;
			}
		}

		/// <summary>
		/// Sets up the display, flashes the target and starts the schematic or the destroy timer.
		/// </summary>
		private void Show(GameObject target, FlyingTextSettings settings)
		{
			this.settings = settings;
			this.textFormat = settings.textFormat;
			this.color = settings.textFormat.color;
			this.textStyle = null;
			this.shadowStyle = null;

			if(Maki.GUI.IsNewUI)
			{
				CreateObject();
			}

			if(settings.useFlash && settings.flash != null && target != null)
			{
				Flash(target, settings.flash, settings.flashChildren);
			}

			MakinomSchematicAsset asset = settings.schematicAsset;
			if(asset != null)
			{
				Schematic schematic = new Schematic(asset);
				schematic.PlaySchematic(null, gameObject, target, false, MachineUpdateType.Update, Maki.Control.InputID);
			}
			else
			{
				Destroy(gameObject, settings.destroyTime);
			}
		}

		/// <summary>
		/// Flashes the target's renderers (and its children's) to the flash color and back.
		/// </summary>
		private static void Flash(GameObject target, FadeColorSettings flash, bool children)
		{
			Renderer[] renderers = children ? target.GetComponentsInChildren<Renderer>() : target.GetComponents<Renderer>();
			for(int i = 0; i < renderers.Length; i++)
			{
				if(renderers[i] is SpriteRenderer)
				{
					SpriteRenderer sprite = (SpriteRenderer)renderers[i];
					Maki.Fade.AddColor(new FieldSource(sprite, "color"),
						new FadeColor(sprite.color, delegate(Color c) { sprite.color = c; }, null, FadeType.Flash, flash));
				}
				else if(renderers[i] != null)
				{
					Material[] materials = renderers[i].materials;
					for(int j = 0; j < materials.Length; j++)
					{
						Material material = materials[j];
						if(material != null && material.HasProperty("_Color"))
						{
							Maki.Fade.AddColor(new FieldSource(material, "_Color"),
								new FadeColor(material.GetColor("_Color"), delegate(Color c) { material.SetColor("_Color", c); }, null, FadeType.Flash, flash));
						}
					}
				}
			}
		}

		/// <summary>
		/// The GUI position of the holder on the first GUI layer; false if the camera can't see it
		/// (no camera or behind the camera).
		/// </summary>
		private bool GetGUIPosition(out Vector2 position)
		{
			position = Vector2.zero;
			if(Maki.Game.Camera == null)
			{
				return false;
			}
			Vector3 screen = Maki.GUILayers.Get(0).WorldToScreenPosition(transform.position);
			position = new Vector2(screen.x, screen.y);
			return screen.z >= 0;
		}

		private void CreateObject()
		{
			if(textObject == null)
			{
				GameObject parent = Maki.GUI.GetLayerObject(0);
				GameObject obj = UIHelper.CreateText(text, new Rect(0, 0, 0, 0), textFormat, parent);
				if(obj != null)
				{
					obj.name = "Flying Text";
					textObject = obj.GetComponent<RectTransform>();
					uiText = obj.GetComponent<Text>();
					if(uiText != null)
					{
						uiText.color = color;
					}
					UpdateObject();
				}
			}
		}

		private void UpdateObject()
		{
			if(textObject != null)
			{
				Vector2 position;
				bool visible = GetGUIPosition(out position);
				if(textObject.gameObject.activeSelf != visible)
				{
					textObject.gameObject.SetActive(visible);
				}
				if(visible)
				{
					Vector2 size = UIHelper.CalculateTextSize(text, textFormat);
					UIHelper.UpdateBounds(textObject, new Rect(position.x - size.x / 2, position.y - size.y / 2, size.x, size.y));
				}
			}
		}

		private void Update()
		{
			if(counting && settings != null)
			{
				countTime += Maki.Game.DeltaTime;
				UpdateNumber(Interpolate.Ease(countEase, countStart, value - countStart, countTime, settings.countTime));
				if(countTime >= settings.countTime)
				{
					counting = false;
				}
			}
		}

		private void LateUpdate()
		{
			UpdateObject();
		}

		/// <summary>
		/// Draws the text centered at the holder's position (legacy GUI), with its shadow.
		/// </summary>
		private void OnGUI()
		{
			if(settings == null || textObject != null || string.IsNullOrEmpty(text))
			{
				return;
			}
			Vector2 position;
			if(!GetGUIPosition(out position))
			{
				return;
			}

			GUISkin previousSkin = GUI.skin;
			Matrix4x4 previousMatrix = GUI.matrix;
			GUISkin skin = settings.GUISkin;
			if(skin != null)
			{
				GUI.skin = skin;
			}
			GUI.matrix = Maki.GUILayers.Get(0).Matrix4x4;

			if(textStyle == null)
			{
				textStyle = new GUIStyle(GUI.skin.label);
				if(textFormat.font != null)
				{
					textStyle.font = textFormat.font;
				}
				textStyle.fontSize = textFormat.fontSize;
				textStyle.fontStyle = textFormat.fontStyle;
				textStyle.wordWrap = false;
				textStyle.alignment = TextAnchor.MiddleCenter;
				shadowStyle = new GUIStyle(textStyle);
			}
			textStyle.normal.textColor = color;

			GUIContent content = new GUIContent(text);
			Vector2 size = textStyle.CalcSize(content);
			Rect bounds = new Rect(position.x - size.x / 2, position.y - size.y / 2, size.x, size.y);

			if(textFormat.showShadow)
			{
				Color shadow = textFormat.shadowColor;
				shadow.a *= color.a;
				shadowStyle.normal.textColor = shadow;
				GUI.Label(textFormat.GetShadowRect(bounds.position, bounds.size), content, shadowStyle);
			}
			GUI.Label(bounds, content, textStyle);

			GUI.skin = previousSkin;
			GUI.matrix = previousMatrix;
		}

		private void OnDestroy()
		{
			if(textObject != null)
			{
				Maki.GUI.NewUIPool.AddTextLabel(textObject);
				textObject = null;
				uiText = null;
			}
		}
	}
}
