/*
 * Base of the swappable settings of an interaction HUD element (text, value bar, image), chosen by
 * the element's type name. Its labels are created for the interaction machine the HUD shows; the
 * editor variant has no data call. This base does nothing.
 */
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public abstract class BaseInteractionHUDElementSetting : BaseTypeData
	{
		/// <summary>
		/// Subscribes refresh to the variable handlers the element's values use (recorded in
		/// unregisterList); isTimeUpdate is set when the element shows time-based content.
		/// </summary>
		public virtual void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
		}

		/// <summary>
		/// Adds the element's labels for the interaction machine, laid out in the display bounds.
		/// </summary>
		public virtual void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, BaseMachineComponent interaction, GUIBox box, DataCall call)
		{
		}

		/// <summary>
		/// The labels shown in the editor; uses CreateLabels without a user.
		/// </summary>
		public virtual void CreateLabelsEditor(ref List<BaseLabel> label, Rect displayBounds, BaseMachineComponent interaction, GUIBox box)
		{
			CreateLabels(ref label, displayBounds, interaction, box, new DataCall(null, 0));
		}

		/// <summary>
		/// The editor's check of the element's settings.
		/// </summary>
		public virtual void EditorCheck()
		{
		}
	}
}
