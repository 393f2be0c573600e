/*
 * Sets the Animator feet pivot value on every selected game object. The pivot value is resolved
 * once before the loop, so every Animator gets the same number. Null objects and objects without
 * an Animator on themselves are skipped, and the borrowed list goes back to the pool before the
 * node finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Animator Feet Pivot", "Changes the feet pivot of the animator of a game object.", ""), 
		NodeInfo("Animation + Audio/Mecanim")]
	public class MecanimAnimatorFeetPivotNode : BaseSchematicNode {
		[EditorHelp("Feet Pivot", "Define the value the feet pivot will be set to.", "")]
		public SchematicFloat feetPivot = new SchematicFloat();
		
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public MecanimAnimatorFeetPivotNode() {
		}

		/// <summary>
		/// Older saved data keeps the object selection under "animate", which is loaded after the
		/// base data when present.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			float value = feetPivot.GetValue(schematic);
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; i++) {
				if (list[i] != null) {
					Animator anim = list[i].GetComponent<Animator>();
					if (anim != null) {
						anim.feetPivotActive = value;
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails() {
			return usedObject + ": " + feetPivot;
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
