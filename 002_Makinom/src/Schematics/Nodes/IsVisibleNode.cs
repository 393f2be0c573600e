/*
 * Routes the schematic to "Visible" or "Not Visible" depending on whether the selected game
 * objects' renderers pass a visibility check. Execute picks either the custom check or the
 * game-wide one from Maki.GameSettings. Check then tests the renderers found in the chosen scope.
 * The pooled object list is returned before either branch is taken.
 */
using Makinom.Schematics;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Is Visible", "Checks if a game object is visible.\nUses the 'Visibility Settings' defined in 'Game > Game Settings' or a custom visibility check and requires a renderer on the game object.\nIf the object is visible, 'Visible' will be executed, otherwise 'Not Visible'.")]
	[NodeInfo("Game Object/Game Object", "Game Object/Renderer", "Check/Game Object")]
	public class IsVisibleNode : BaseSchematicCheckNode {

		[EditorLayout("customCheck", true, endCheckGroup = true, autoInit = true)]
		public VisibilityCheck check;
		[EditorHelp("Custom Check", "Use a custom visibility check.\nIf disabled, the 'Visibility Settings' defined in 'Game > Game Settings' will be used.")]
		public bool customCheck = false;
		[EditorInfo(separator = true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the game objects must be visible.")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.One;
		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
			"- Single: A single renderer attached to the game object.\n" +
			"- In Children: A single renderer attached to the game object or any child object.\n" +
			"- In Parent: A single renderer attached to the game object or any parent object.\n" +
			"- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
			"- All: All renderers attached to the game object.\n" +
			"- All In Children: All renderers attached to the game object and child objects.\n" +
			"- All In Parent: All renderers attached to the game object and parent objects.\n" +
			"- All From Root: All renderers attached to the game object's root and child objects (from the root).")]
		[EditorInfo(separator = true)]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data) {
			base.SetData(data);

			if(data.Contains<DataObject>("onObject")) {
				this.usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute(Schematic schematic) {
			List<GameObject> objs = this.usedObject.GetObjects(schematic);
			// Both outcomes release the list to the pool before continuing. next maps to "Visible"
			// and nextFail to "Not Visible".
			if(this.Check(objs, (this.customCheck ? this.check : Maki.GameSettings.visibilityCheck))) {
				Maki.Pooling.GameObjectLists.Add(objs);
				schematic.NodeFinished(this.next);
			} else {
				Maki.Pooling.GameObjectLists.Add(objs);
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// With Needed.One, the first visible renderer on any object returns true; otherwise the
		/// result is false after all objects. With Needed.All, every non-null object needs at least
		/// one visible renderer in scope, and the first object without one returns false. Example:
		/// with All and three objects, where the second has no visible renderer, the result is
		/// false at the second. An empty list is false in both modes. Null entries are skipped, so
		/// under All a list holding only nulls is true.
		/// </summary>
		private bool Check(List<GameObject> list, VisibilityCheck isVisible) {
			if(list.Count > 0) {
				for(int i = 0; i < list.Count; i++) {
					if(list[i] != null) {
						// Records whether this object has any visible renderer, which decides the
						// All case.
						bool any = false;
						// Single scopes test the one renderer from ComponentHelper.GetSingle;
						// other scopes test every renderer returned by GetAll.
						if(ComponentHelper.IsSingleScope(this.scope)) {
							Renderer v = ComponentHelper.GetSingle<Renderer>(list[i], this.scope);
							if(isVisible.CheckVisibility(v)) {
								any = true;
								if(Needed.One == this.needed) {
									return true;
								}
							}
						} else {
							Renderer[] arr = ComponentHelper.GetAll<Renderer>(list[i], this.scope);
							for(int ii = 0; ii < arr.Length; ii++) {
								if(isVisible.CheckVisibility(arr[ii])) {
									any = true;
									if(Needed.One == this.needed) {
										return true;
									}
								}
							}
						}
						if(!any && this.needed == Needed.All) {
							return false;
						}
					}
				}
				if(this.needed == Needed.All) {
					return true;
				}
			}
			return false;
		}

		public override string GetNodeDetails() {
			return this.usedObject.ToString();
		}

		/// <summary>
		/// Output names follow the order of next (0) and nextFail (1); any other index has no name.
		/// </summary>
		public override string GetNextName(int index) {
			if(index == 0) {
				return "Visible";
			} else if(index == 1) {
				return "Not Visible";
			}
			return "";
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

	}
}
