/*
 * Lays out and draws one head-up display section from its element settings. An update call takes
 * the bounds from the settings, builds the labels at local coordinates, then fits the bounds
 * around them, anchors them and may move the labels to screen coordinates. Show draws the result
 * in immediate mode, and CreateObjects builds component-based objects from the same state, so an
 * update has to run before either of them.
 */
using UnityEngine;

namespace Makinom.UI {
	public class MultiHUDContent : BaseMultiHUDContent {
		public BaseHUDElement setting;

		public MultiHUDContent (BaseHUDElement setting) {
			this.setting = setting;
		}

		public override BaseHUDElement Settings {
			get {
				return setting;
			}
		}

		/// <summary>
		/// Hides the section and drops its labels; the bounds become an empty rectangle, so a later
		/// layout starts from nothing.
		/// </summary>
		public void Clear () {
			this.display = false;
			if (label != null) {
				label.Clear ();
			}
			this.bounds = new Rect (0, 0, 0, 0);
		}

		/// <summary>
		/// Labels are built in a rectangle at (0, 0) with the section's size, so their positions
		/// stay local until UpdateSize shifts them. Outside play mode the editor variant is used,
		/// and it takes no data call.
		/// </summary>
		public void UpdateContent (GUIBox box, DataCall call, Rect contentBounds, Rect previousBounds) {
			this.display = true;
			if (label != null) {
				label.Clear ();
			}
			bounds = setting.bounds.GetBounds (contentBounds, previousBounds);
			if (Application.isPlaying) {
				setting.CreateLabels (ref label, new Rect (0, 0, bounds.width, bounds.height), box, call);
			} else {
				setting.CreateLabelsEditor (ref label, new Rect (0, 0, bounds.width, bounds.height), box);
			}
			UpdateSize ();
		} // UpdateContent

		/// <summary>
		/// Interaction elements also receive the machine component; any other element is built
		/// exactly as in the overload above.
		/// </summary>
		public void UpdateContent (Behaviours.BaseMachineComponent interaction, GUIBox box, DataCall call, Rect contentBounds, Rect previousBounds) {
			this.display = true;
			if (label != null) {
				label.Clear ();
			}
			bounds = setting.bounds.GetBounds (contentBounds, previousBounds);
			if (Application.isPlaying) {
				if (setting is InteractionHUDElement) {
					((InteractionHUDElement)setting).CreateLabels (ref label, new Rect (0, 0, bounds.width, bounds.height), interaction, box, call);
				} else {
					setting.CreateLabels (ref label, new Rect (0, 0, bounds.width, bounds.height), box, call);
				}
			} else {
				if (setting is InteractionHUDElement) {
					((InteractionHUDElement)setting).CreateLabelsEditor (ref label, new Rect (0, 0, bounds.width, bounds.height), interaction, box);
				} else {
					setting.CreateLabelsEditor (ref label, new Rect (0, 0, bounds.width, bounds.height), box);
				}
			}
			UpdateSize ();
		} // UpdateContent

		/// <summary>
		/// With adjust width or height set, that size is reset to zero and grown to the farthest
		/// right or bottom label edge. Labels at x 10 with width 50 and at x 0 with width 40 give a
		/// width of 60. Without labels, the bounds from the settings stay as they are.
		/// </summary>
		private void UpdateSize () {
			if (label != null && label.Count > 0) {
				if (setting.bounds.adjustWidth) {
					bounds.width = 0;
				}
				if (setting.bounds.adjustHeight) {
					bounds.height = 0;
				}
				for (int i = 0; i < label.Count; i++) {
					if (setting.bounds.adjustWidth && bounds.width < label [i].bounds.x + label [i].bounds.width) {
						bounds.width = label [i].bounds.x + label [i].bounds.width;
					}
					if (setting.bounds.adjustHeight && bounds.height < label [i].bounds.y + label [i].bounds.height) {
						bounds.height = label [i].bounds.y + label [i].bounds.height;
					}
				} // for
			} else if (label != null) {
				label.Clear ();
			}
			GUIHelper.GetRectAnchor (ref bounds, -bounds.width, -bounds.height, setting.bounds.anchor);
			if (label != null && (setting.outsideBounds || Maki.GUI.IsNewUI)) { // for the old UI, new UI labels needs position even when having the box on it
				for (int i = 0; i < label.Count; i++) {
					label [i].ChangeX (bounds.x);
					label [i].ChangeY (bounds.y);
				} // for
			}
		} // UpdateSize

		/// <summary>
		/// Labels are first moved back by the current offset so they are local again. Without this
		/// step, each call would add the new offset on top of the old one.
		/// </summary>
		public void RecalculateSize (Rect contentBounds, Rect previousBounds) {
			if (label != null && (setting.outsideBounds || Maki.GUI.IsNewUI)) { // for the old UI, new UI labels needs position even when having the box on it
				for (int i = 0; i < label.Count; i++) {
					label [i].ChangeX (-bounds.x);
					label [i].ChangeY (-bounds.y);
				} // for
			}
			bounds = setting.bounds.GetBounds (contentBounds, previousBounds);
			if (setting.bounds.isPercentHeight && label != null) {
				for (int i = 0; i < label.Count; i++) {
					label [i].SetHeight (bounds.height);
				}
			}
			UpdateSize ();
		} // RecalculateSize

		/// <summary>
		/// The box is drawn first, then the background, then the labels, so the labels sit on top.
		/// Inside the group, coordinates start at the corner of the bounds and anything outside the
		/// bounds is clipped.
		/// </summary>
		public override void Show () {
			if (setting.box) {
				GUI.Box (bounds, "");
			}
			if (setting.showBackground && setting.bg != null) {
				setting.bg.Show (bounds.x, bounds.y);
			}
			if (label != null) { 
				if (setting.outsideBounds) { // used when there are images that extend out of the bounds
					for (int i = 0; i < label.Count; i++) {
						label [i].Show ();
					} // for i
				} else { // else it wraps to the bounds
					GUI.BeginGroup (bounds);
					for (int i = 0; i < label.Count; i++) {
						label [i].Show ();
					} // for i
					GUI.EndGroup ();
				}
			}
		} // Show

		public override void CreateObjects (GUIBox box, GameObject parent) {
			GameObject contentBoxPrefab = (GameObject)box.Skins.contentBoxPrefab;
			if (setting.box && contentBoxPrefab != null) {
				GameObject boxContentObject = UIHelper.InstantiateObject (contentBoxPrefab, "HUD Element Box", bounds, parent);
				box.uiComponent.AddPrefab (contentBoxPrefab, boxContentObject);
			}
			if (setting.showBackground && setting.bg != null) {
				var bgLabel = setting.bg.Create (bounds.x, bounds.y);
				if (bgLabel != null) {
					bgLabel.CreateObject (box, parent, false, false);
				}
			}
			if (label != null) {
				for (int i = 0; i < label.Count; i++) {
					label [i].CreateObject (box, parent, setting.noFlash, false);
				}
			}
		} // CreateObjects
	} // MultiHUDContent
} // namespace
