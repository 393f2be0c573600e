/*
 * The editor's settings that the runtime reads: the colors of the node kinds (each node's
 * EditorColor returns one of them) and whether the popups of formulas, GUI boxes and scene
 * objects list the entries grouped by their type.
 */
using System;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// The fields fall into two editor foldouts. The first field of each group opens its foldout
	/// through EditorInfo, and the last field closes it with endFoldout.
	/// </summary>
	public class EditorSettings : BaseSettings
	{
		// popups
		[EditorHelp("Typed Formula Popup", "Formula popups list the formulas by their formula type.", "")]
		[EditorInfo("Popup Settings", "Define how popups list their entries.", "")]
		public bool popupTypedFormula = true;

		/// <summary>
		/// This field has no EditorInfo of its own, so it is drawn inside the Popup Settings
		/// foldout opened by the field above.
		/// </summary>
		[EditorHelp("Typed GUI Box Popup", "GUI box popups list the GUI boxes by their GUI layer.", "")]
		public bool popupTypedGUIBox = true;

		/// <summary>
		/// endFoldout closes Popup Settings after this field. Since endFolds keeps its default of
		/// 1, only that one foldout closes.
		/// </summary>
		[EditorHelp("Typed Scene Object Popup", "Scene object popups list the scene objects by their scene object type.", "")]
		[EditorInfo(endFoldout = true)]
		public bool popupTypedSceneObject = true;


		// node colors
		[EditorHelp("Base Node Color", "The color of base nodes (e.g. wait, random, loops).", "")]
		[EditorInfo("Node Colors", "Define the colors of the node kinds in the schematic editor.", "")]
		public Color baseNodeColor = new Color(0.75f, 0.75f, 0.75f, 1);

		/// <summary>
		/// Each color is RGBA with channels from 0 to 1. Alpha is 1 in every default here, so all
		/// node colors start opaque.
		/// </summary>
		[EditorHelp("Game Node Color", "The color of game nodes (e.g. game states, saving, scenes).", "")]
		public Color gameNodeColor = new Color(0.4f, 0.8f, 1, 1);

		[EditorHelp("Value Node Color", "The color of value nodes (e.g. variables, values, checks).", "")]
		public Color valueNodeColor = new Color(1, 0.9f, 0.4f, 1);

		[EditorHelp("Function Node Color", "The color of function nodes (e.g. function calls, networking, web requests).", "")]
		public Color functionNodeColor = new Color(0.8f, 0.6f, 1, 1);

		[EditorHelp("Game Object Node Color", "The color of game object nodes (e.g. spawning, components, rigidbodies).", "")]
		public Color gameObjectNodeColor = new Color(0.5f, 1, 0.5f, 1);

		[EditorHelp("Movement Node Color", "The color of movement nodes (e.g. move, rotate, navmesh).", "")]
		public Color movementNodeColor = new Color(1, 0.7f, 0.4f, 1);

		[EditorHelp("Animation Node Color", "The color of animation and audio nodes.", "")]
		public Color animationNodeColor = new Color(1, 0.5f, 0.6f, 1);

		[EditorHelp("Input Node Color", "The color of input nodes.", "")]
		public Color inputNodeColor = new Color(0.6f, 1, 0.9f, 1);

		[EditorHelp("UI Node Color", "The color of UI nodes (e.g. dialogues, HUDs, UI components).", "")]
		public Color uiNodeColor = new Color(0.5f, 0.6f, 1, 1);

		/// <summary>
		/// Closes the Node Colors foldout opened at baseNodeColor, ending the last group.
		/// </summary>
		[EditorHelp("Machine Node Color", "The color of machine nodes (e.g. starting and stopping machines).", "")]
		[EditorInfo(endFoldout = true)]
		public Color machineNodeColor = new Color(1, 0.4f, 0.4f, 1);

		public EditorSettings(ProjectAsset project)
		{
			// Field initializers run before this constructor body, so LoadProject starts with
			// every default above already set.
			this.LoadProject(project);
		}

		/// <summary>
		/// Overrides the base class's Filename with a constant, so every project gets the same
		/// name.
		/// </summary>
		public override string Filename
		{
			get { return "editorSettings"; }
		}
	}
}
