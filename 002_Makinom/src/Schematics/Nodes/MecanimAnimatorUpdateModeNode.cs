/*
 * Sets the Animator update mode on every selected game object that has an Animator on itself,
 * skipping null entries and objects without one. The node runs synchronously: the pooled list is
 * returned and the next node starts in the same call.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Animator Update Mode", "Changes the update mode of the animator of a game object.", ""), 
		NodeInfo("Animation + Audio/Mecanim")]
	public class MecanimAnimatorUpdateModeNode : BaseSchematicNode {
		[EditorHelp("Update Mode", "Select the update mode that will be used.", "")]
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public MecanimAnimatorUpdateModeNode() {
		}

		/// <summary>
		/// Older saved data stores the object selection under "animate"; when present, it replaces
		/// what the base call loaded.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; i++) {
				if (list[i] != null) {
					Animator anim = list[i].GetComponent<Animator>();
					if (anim != null) {
						anim.updateMode = updateMode;
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails() {
			return usedObject + ": " + updateMode;
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
