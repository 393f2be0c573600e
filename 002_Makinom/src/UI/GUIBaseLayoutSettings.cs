/*
 * Base for the layout settings. Each subclass builds its own layout through Create, and the three
 * move fields here are read back by GUIBaseLayout<T> as UseMove, MoveTime and MoveInterpolation.
 */
namespace Makinom.UI
{
	public abstract class GUIBaseLayoutSettings : BaseTypeData
	{
		public abstract GUIBaseLayout Create(UnityEngine.Rect bounds);

		[EditorHelp("Use Move", "GUI boxes will be moved to their new positions.\nA GUI box will not be moved when setting it to its initial position in the layout.")]
		[EditorInfo("Move Settings", "Optionally move GUI boxes to their new positions.")]
		public bool useMove = false;

		[EditorHelp("Time (s)", "The time in seconds used to move.")]
		[EditorLimit(0.01f, false)]
		[EditorLayout("useMove", true)]
		public float moveTime = 0.3f;

		[EditorHelp("Interpolation", "The interpolation used to move.")]
		[EditorInfo(endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public EaseType moveInterpolation = EaseType.Linear;
	}
}
