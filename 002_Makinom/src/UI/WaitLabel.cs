/*
 * Carries a pause length in seconds among the labels. It has no visuals, so every draw, move,
 * creation and typing call does nothing.
 */
using UnityEngine;

namespace Makinom.UI {
	public class WaitLabel : BaseLabel {
		public float time; // in seconds
	        
		public WaitLabel (float t) {
			time = t;
		}

		/// <summary>
		/// A length of 0 means it adds no characters to a text count.
		/// </summary>
		public override int Length {
			get {
				return 0;
			}
		}

		public override void Show () {
		}

		public override void Show (int length) {
		}
	        
		public override void ShowAt (Vector2 position) {
		}

		public override void ChangeX (float add) {
		}

		public override void ChangeY (float add) {
		}

		public override void CreateObject (GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister) {
		}

		public override void NewUITyping (int length, bool show) {
		}

		public override void ReturnToPool () {
		}
	} // WaitLabel
} // namespace Makinom.UI
