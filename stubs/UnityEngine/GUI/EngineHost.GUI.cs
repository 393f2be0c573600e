// The GUI part's hooks in EngineHost (UnityEngine): each frame's OnGUI pass starts and ends a GUI record; Reset clears GUI, event and UI state.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		// a new draw record; the next queued event (a click from GUI.QueueClick, or one from Event.Queue) becomes Event.current
		static partial void OnGUIBegin()
		{
			GUI.BeginPass();
		}

		static partial void OnGUIEnd()
		{
			GUI.EndPass();
		}

		static partial void ResetGUI()
		{
			GUI.ResetAll();
			EventSystems.EventSystem.ResetAll();
		}
	}
}
