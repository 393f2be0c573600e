/*
 * Draws a texture as a label, either in immediate mode or as a component-based image object. The
 * constructor used fixes the drawing mode: scale mode and aspect, a texture coordinate rectangle,
 * a material, or texture coordinates with a material. Moves update both the bounds and any created
 * RectTransform, so the two stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using Makinom.Behaviours;

namespace Makinom.UI {
	public class ImageLabel : BaseLabel {
		public Texture image;
		public Material material;
		public ScaleMode scaleMode = ScaleMode.StretchToFill;
		public bool alphaBlend = true;
		/// <summary>
		/// Passed to GUI.DrawTexture, where 0 means the texture's own aspect ratio is used.
		/// </summary>
		public float imageAspect = 0;
		// texture coords
		public bool useTexCoords = false;
		public Rect texCoords;

		public ImageLabel (Texture image, Rect bounds) {
			this.image = image;
			this.bounds = bounds;
		}

		public ImageLabel (Texture image, Rect bounds, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
			this.image = image;
			this.bounds = bounds;
			this.scaleMode = scaleMode;
			this.alphaBlend = alphaBlend;
			this.imageAspect = imageAspect;
		}

		public ImageLabel (Texture image, Rect bounds, Rect texCoords, bool alphaBlend) {
			this.image = image;
			this.bounds = bounds;
			this.useTexCoords = true;
			this.texCoords = texCoords;
			this.alphaBlend = alphaBlend;
		}

		public ImageLabel (Texture image, Rect bounds, Material material) {
			this.image = image;
			this.bounds = bounds;
			this.material = material;
		}

		public ImageLabel (Texture image, Rect bounds, Rect texCoords, Material material) {
			this.image = image;
			this.bounds = bounds;
			this.useTexCoords = true;
			this.texCoords = texCoords;
			this.material = material;
		}

		public override int Length {
			get {
				return 1;
			}
		}

		public override void Show () {
			Draw ();
		}

		public override void Show (int length) {
			Draw ();
		}
   
        /// <summary>
        /// Offsets the bounds for this draw only and then restores them, so the stored position is
        /// unchanged afterwards.
        /// </summary>
        public override void ShowAt (Vector2 position) {
			bounds.x += position.x;
			bounds.y += position.y;
			Draw ();
			bounds.x -= position.x;
			bounds.y -= position.y;
		}

		/// <summary>
		/// Texture coordinates and material together pick one of four calls. Scale mode and aspect
		/// take effect only in the plain path without either of them; with texture coordinates and
		/// no material, alpha blending still applies.
		/// </summary>
		private void Draw () {
			if (useTexCoords)
			{
				// Use texture coordinates on the input image
				if (material != null)
				{
					// Graphics.DrawTexture draws whenever it runs, and the interface code runs for
					// several events in each frame, so the call is limited to the repaint event;
					// the GUI calls handle this themselves.
					if (Event.current.type == EventType.Repaint)
						Graphics.DrawTexture(bounds, image, texCoords, 0, 0, 0, 0, material);
				}
				else
					GUI.DrawTextureWithTexCoords(bounds, image, texCoords, alphaBlend);
			}
			else
			{
				if (material != null)
				{
					if (Event.current.type == EventType.Repaint)
						Graphics.DrawTexture(bounds, image, material);
				}
				else
					GUI.DrawTexture(bounds, image, scaleMode, alphaBlend, imageAspect);
			}
		}

		public override void ChangeX (float add) {
			bounds.x += add;
			if (this.rectTransform != null) {
				this.rectTransform.anchoredPosition += new Vector2 (add, 0);
			}
		} // ChangeX

		public override void ChangeY (float add) {
			bounds.y += add;
			if (this.rectTransform != null) {
				this.rectTransform.anchoredPosition += new Vector2 (0, -add);
			}
		} // ChangeY

		public override void CreateObject (GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister) {
			// Before the object is built, the material takes this label's image as its main
			// texture. This changes the material object itself, so every other user of that
			// material sees the same texture.
			if (material != null) {
				material.mainTexture = image;
			}
			GameObject imageObject = null;
			if (useTexCoords) {
				imageObject = UIHelper.CreateImage (image, material, texCoords, bounds, parent);
			} else {
				imageObject = UIHelper.CreateImage (image, material, bounds, parent);
			}
			if (imageObject != null) {
				this.rectTransform = imageObject.GetComponent<RectTransform> ();
				if (this.rectTransform != null) {
                    var noFlash = this.rectTransform.gameObject.GetComponent<NoFlashComponent>();
					// The no-flash component is added only when it is asked for and is removed
					// otherwise, since the returned object may already carry one.
					if (addNoFlash) {
						if (noFlash == null) {
							this.rectTransform.gameObject.AddComponent<NoFlashComponent> ();
						}
					} else {
						if (noFlash != null) { // remove it if not needed
							GameObject.Destroy (noFlash);
						}
					}
					if (box != null && box.uiComponent != null) {
						if (poolUnregister) {
							box.uiComponent.AddImageLabelUnregister (this.rectTransform);
						} else {
							box.uiComponent.AddImageLabel (this.rectTransform);
						}
					}
				} // if, use for other new UI elements
			}
		} // CreateObject

		public GameObject CreateObject (GameObject parent) { 
			// used for world GUIs (Splash, Images in-game)
			GameObject imageObject = null;
			if (useTexCoords) {
				imageObject = UIHelper.CreateImage (image, material, texCoords, bounds, parent);
			} else {
				imageObject = UIHelper.CreateImage (image, material, bounds, parent);
			}
			return imageObject;
		} // CreateObject

		/// <summary>
		/// Length is ignored here: an image is either fully shown or hidden by toggling its
		/// RawImage, and enabled is written only when its value changes.
		/// </summary>
		public override void NewUITyping (int length, bool show) {
			if (this.rectTransform != null) {
				RawImage image = this.rectTransform.GetComponent<RawImage> ();
				if (image != null) {
					if (show) {
						if (!image.enabled)
							image.enabled = true;
					} else { // don't show
						if (image.enabled)
							image.enabled = false;
					}

				} // if
			}
		} // NewUITyping

		public override void ReturnToPool () {
			Maki.GUI.NewUIPool.AddImageLabel (this.rectTransform);
		} // ReturnToPool
	} // ImageLabel
} // Makinom.UI
