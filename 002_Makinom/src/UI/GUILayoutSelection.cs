/*
 * Editor-set reference to a GUI layout by ID that resolves to either the shared layout or a new
 * instance built from that layout's settings.
 */
namespace Makinom.UI
{
	using UnityEngine;
	
	public class GUILayoutSelection : BaseData
	{
		[EditorHelp("GUI Layout","Select the GUI layout that will be used.","")]
		[EditorInfo(DataType.IntSelectionSelf)]
		public int layoutID = 0;
		[EditorHelp("Shared Layout","Use the shared layout.\nIf disabled, creates a new instance of the selected layout.","")]
		[EditorInfo(indent=true)]
		public bool sharedLayout = false;
		
		public GUIBaseLayout GetScreen()
		{
			return Get(new Rect(Vector2.zero,MakiCore.Instance.DefaultScreenSize));
		}
		
		/// <summary>
		/// Bounds are only used when a new instance is built, and the shared path ignores them;
		/// Create always builds a new instance, whatever sharedLayout is set to.
		/// </summary>
		public GUIBaseLayout Get(Rect bounds)
		{
			if(sharedLayout)
				return Maki.GUI.GetLayout(layoutID);
			else
				return Maki.GUILayouts.Get(layoutID).settings.Create(bounds);
		}
		
		public GUIBaseLayout Create(Rect bounds)
		{
			return Maki.GUILayouts.Get(layoutID).settings.Create(bounds);
		}
	}
}
