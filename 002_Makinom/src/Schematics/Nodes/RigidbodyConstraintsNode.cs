/*
 * Assigns the constraint flags to either the 3D Rigidbody or the Rigidbody2D of every selected
 * object, choosing the body kind once by is2D, and always continues to next. Objects that are null
 * or lack the matching component are skipped silently. The object list is added back to
 * Maki.Pooling afterwards.
 */
namespace Makinom.Schematics.Nodes {
	using UnityEngine;
	using System.Collections.Generic;

	[EditorHelp("Rigidbody Constraints", "Changes the contraints of a 'Rigidbody' (or 'Rigidbody2D').", "")]
	[NodeInfo("Game Object/Rigidbody")]
	public class RigidbodyConstraintsNode : BaseSchematicNode {

		[EditorHelp("Use 2D", "Uses a Rigidbody2D component.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
		public bool is2D = false;

		/// <summary>
		/// RigidbodyConstraints is a flags enum, and the default 0 is None, so an unchanged node
		/// frees every axis.
		/// </summary>
		[EditorHelp("Constraints", "Select the constraints you want to use.", "")]
		[EditorLayout("is2D", false)]
		public RigidbodyConstraints constraints = 0;

		[EditorHelp("Constraints", "Select the constraints you want to use.", "")]
		[EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
		public RigidbodyConstraints2D constraints2D = 0;

		[EditorInfo(separator = true, titleLabel = "Rigidbody Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region Constructor

		public RigidbodyConstraintsNode() : base() {}

		#endregion

		#region Node AST Info

		/// <summary>
		/// An entry named "rigidbodyObject" is loaded into usedObject after the base data, so it is
		/// applied last.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("rigidbodyObject")) {
				usedObject.SetData(data.GetFile("rigidbodyObject"));
			}
		}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			List<GameObject> targetObjects = usedObject.GetObjects(schematic);
			// GetComponent looks only on the object itself, so a body sitting on a child object is
			// left as it is.
			if (is2D) {
				for (int i=0; i<targetObjects.Count; i++) {
					if (targetObjects[i] != null) {
						Rigidbody2D rb2d = targetObjects[i].GetComponent<Rigidbody2D>();
						if (rb2d != null) {
							rb2d.constraints = constraints2D;
						}
					}
				}
			}
			else {
				for (int i=0; i<targetObjects.Count; i++) {
					if (targetObjects[i] != null) {
						Rigidbody rb = targetObjects[i].GetComponent<Rigidbody>();
						if (rb != null) {
							rb.constraints = constraints;
						}
					}
				}
			}
			// The list is returned to the pool after both branches, so neither branch may keep it.
			Maki.Pooling.GameObjectLists.Add(targetObjects);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails() {
			// Shows only the constraint field that applies to the current mode.
			return usedObject.ToString() + ": " + (is2D ? constraints2D.ToString() : constraints.ToString());
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}

		#endregion

	}

}
