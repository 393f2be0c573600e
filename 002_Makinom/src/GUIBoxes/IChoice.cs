/*
 * The control interface of a GUI box's content: it is asked which buttons to show, ticked while
 * the box is displayed, and told about focus, selection, accepted choices, cancel and closing.
 */
using UnityEngine;

namespace Makinom
{
	public interface IChoice
	{
		/// <summary>
		/// The input ID used to read the box's input keys.
		/// </summary>
		int InputID { get; }

		/// <summary>
		/// Ticked while the box has the focus; returning true skips the box's own input handling.
		/// </summary>
		bool Tick(GUIBox origin);

		/// <summary>
		/// Ticked while the box is controlable but not focused.
		/// </summary>
		bool UnfocusedTick(GUIBox origin);

		/// <summary>
		/// Ticked while the box isn't controlable.
		/// </summary>
		bool NotControlableTick(GUIBox origin);

		bool ShowOKButton(GUIBox origin);
		bool ShowCancelButton(GUIBox origin);
		bool IsOKButtonActive(GUIBox origin);
		bool IsCancelButtonActive(GUIBox origin);

		void FocusGained(GUIBox origin);
		void FocusLost(GUIBox origin);
		void OutOfBoxClick(GUIBox origin);

		/// <summary>
		/// The box has been closed (faded out and removed).
		/// </summary>
		void Closed(GUIBox origin);

		/// <summary>
		/// A choice (or the Ok button/accept key, index = selection) has been accepted.
		/// </summary>
		void ChoiceSelected(int index, GUIBox origin);

		void SelectionChanged(int index, GUIBox origin);

		/// <summary>
		/// The cancel button or key has been used.
		/// </summary>
		void Canceled(GUIBox origin);
	}
}
