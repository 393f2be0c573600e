/*
 * Sets the Animator playback speed on every selected game object. The speed is resolved once from
 * the schematic. It is then assigned to the Animator on each non-null object that has one, without
 * searching children; per the field help, 1 is normal speed. The pooled list is returned and the
 * node finishes immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Animator Speed", "Changes the speed of the animator of a game object.", ""), 
		NodeInfo("Animation + Audio/Mecanim")]
	public class MecanimAnimatorSpeedNode : BaseSchematicNode {
		[EditorHelp("Animator Speed", "Define the speed that will be used.\n1 is normal playback speed.", "")]
		public SchematicFloat speed = new SchematicFloat();
		
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public MecanimAnimatorSpeedNode() {
		}

		/// <summary>
		/// Legacy data keeps the object selection under "animate", which is loaded over the base
		/// data when present.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			float value = speed.GetValue(schematic);
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; i++) {
				if (list[i] != null) {
					Animator anim = list[i].GetComponent<Animator>();
					if (anim != null) {
						anim.speed = value;
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails() {
			return usedObject + ": " + speed;
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
