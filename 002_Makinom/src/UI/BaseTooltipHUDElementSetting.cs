/*
 * Base of the swappable settings of a tooltip HUD element (e.g. a value bar), chosen by the
 * element's type name. The element passes change registration, label creation, click checks and
 * editor checks on to it; this base does nothing and reacts to no click.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public abstract class BaseTooltipHUDElementSetting : BaseTypeData
	{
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
