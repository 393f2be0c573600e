/*
 * Defines the common shape of a displayed label: bounds for immediate-mode drawing, an optional
 * RectTransform for component-based objects, and the moves, resizes and typing steps that
 * subclasses implement.
 */
using UnityEngine;

namespace Makinom.UI {
	public abstract class BaseLabel {
		public Rect bounds;
		public bool allowResize = true;
		public RectTransform rectTransform; // new UI

		public abstract int Length { get; }

		public abstract void Show ();

		public abstract void Show (int length); // for showing a limited amount of text

		public abstract void ShowAt (Vector2 position);

		public abstract void ChangeX (float add);

		public abstract void ChangeY (float add);

		public abstract void CreateObject (GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister);

		public abstract void NewUITyping (int length, bool show);

		public abstract void ReturnToPool ();

		/// <summary>
		/// Turns an absolute position into relative moves: bounds x 10 and a target x of 30 call
		/// ChangeX(20).
		/// </summary>
		public virtual void SetPosition (Vector2 position) {
			ChangeX (position.x - bounds.x);
			ChangeY (position.y - bounds.y);
		}

		/// <summary>
		/// Only the bounds change here; labels with allowResize off keep their size.
		/// </summary>
		public virtual void SetSize (float width, float height) {
			if (this.allowResize) {
				bounds.width = width;
				bounds.height = height;
			}
		}

		public virtual void SetHeight (float height) {
			if (this.allowResize) {
				bounds.height = height;
			}
		}

		public virtual ChoiceContent GetDragOnPosition (Vector2 position) {
			return null;
		}

		public virtual IContentSimple GetTooltip (Vector2 position) {
			return null;
		}
	} // BaseLabel
} // Makinom.UI
