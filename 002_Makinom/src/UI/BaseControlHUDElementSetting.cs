/*
 * Base of the swappable settings of a control HUD element (a virtual control, text, value bar or
 * image), chosen by the element's type name. Besides change registration, labels, clicks and editor
 * checks, control elements are initialised when the HUD content is created, ticked with their laid
 * out bounds while the HUD is shown, and told when the HUD closes. This base does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public abstract class BaseControlHUDElementSetting : BaseTypeData
	{
		/// <summary>
		/// Called when a HUD content using the element is created.
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// Called each GUI tick while the HUD is shown, with the element's bounds inside the box's
		/// content.
		/// </summary>
		public virtual void Tick(ControlHUDContent content, Rect bounds)
		{
		}

		/// <summary>
		/// Called when the HUD content is closed.
		/// </summary>
		public virtual void Closed()
		{
		}

		/// <summary>
		/// Subscribes refresh to the variable handlers the element's values use (recorded in
		/// unregisterList); isTimeUpdate is set when the element shows time-based content.
		/// </summary>
		public virtual void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
		}

		/// <summary>
		/// Adds the element's labels, laid out in the display bounds.
		/// </summary>
		public virtual void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
		}

		/// <summary>
		/// Whether a click on the element triggered an action (the user is the HUD's user).
		/// </summary>
		public virtual bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return false;
		}

		/// <summary>
		/// The editor's check of the element's settings.
		/// </summary>
		public virtual void EditorCheck()
		{
		}
	}
}
