/*
 * Sets one kind of Animator weight on the selected objects: a layer weight, an IK position or
 * rotation weight for a goal, or the look-at weight with optional body, head, eyes and clamp
 * weights. Execute resolves every needed value once up front, then applies the same numbers to
 * each Animator found on the objects. GetNodeDetails mirrors the same type switch for the editor
 * summary.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Animator Weight", "Changes the a weight value of the animator of a game object.", ""), 
		NodeInfo("Animation + Audio/Mecanim")]
	public class MecanimAnimatorLayerWeightNode : BaseSchematicNode {
		[EditorHelp("Weight Type", "Select which weight value will be changed", "")]
		public MecanimWeightType type = MecanimWeightType.Layer;
		
		/// <summary>
		/// Only used for the Layer type. The float is truncated to an int, so 1.9 selects layer 1.
		/// </summary>
		[EditorHelp("Layer", "Define the layer that will be used.\nThe value will be converted to an integer value.", ""), 
			EditorInfo(separator=true), EditorLayout("type", MecanimWeightType.Layer, endCheckGroup=true)]
		public SchematicFloat layer = new SchematicFloat();
		
		/// <summary>
		/// Only used for the IK position and IK rotation types.
		/// </summary>
		[EditorHelp("Goal", "Select the goal that will be used.", ""), 
			EditorLayout(new string[]{"type", "type"}, new object[]{MecanimWeightType.IKPosition, MecanimWeightType.IKRotation}, needed=Needed.Any, endCheckGroup=true)]
		public AvatarIKGoal goal = AvatarIKGoal.LeftFoot;
		
		[EditorHelp("Set Part Weights", "Set weight values for different body parts.", "")]
		public bool setPartWeights = false;
		
		[EditorHelp("Weight", "Define the weight that will be used (between 0 and 1).", ""), EditorInfo(separator=true)]
		public SchematicFloat weight = new SchematicFloat();
		
		/// <summary>
		/// The four part weights are only read when setPartWeights is on, and only the LookAt type
		/// passes them to the Animator.
		/// </summary>
		[EditorHelp("Body Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the body is involved in the LookAt.", ""), 
			EditorInfo(separator=true), EditorLayout("setPartWeights", true, autoInit=true)]
		public SchematicFloat bodyWeight;
		
		[EditorHelp("Head Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the head is involved in the LookAt.", ""), 
			EditorInfo(separator=true), EditorLayout(autoInit=true)]
		public SchematicFloat headWeight;
		
		[EditorHelp("Eyes Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the eyes is involved in the LookAt.", ""), 
			EditorInfo(separator=true), EditorLayout(autoInit=true)]
		public SchematicFloat eyesWeight;
		
		[EditorHelp("Clamp Weight", "Define the weight that will be used (between 0 and 1).\n0 means the character is completely unrestrained in motion.\n1 means he's completely clamped (look at becomes impossible).\n0.5 means he'll be able to move on half of the possible range (180 degrees).", ""), 
			EditorInfo(separator=true), EditorLayout(endCheckGroup=true, autoInit=true)]
		public SchematicFloat clampWeight;
 		
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public MecanimAnimatorLayerWeightNode() {
		}

		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			// The layer stays 0 for the other types, where it is never used.
			int l = type == MecanimWeightType.Layer ? (int) layer.GetValue(schematic) : 0;
			float w = weight.GetValue(schematic);
			// Unused part weights default to 0, and their schematic values are not evaluated.
			float b = setPartWeights ? bodyWeight.GetValue(schematic) : 0;
			float h = setPartWeights ? headWeight.GetValue(schematic) : 0;
			float e = setPartWeights ? eyesWeight.GetValue(schematic) : 0;
			float c = setPartWeights ? clampWeight.GetValue(schematic) : 0;
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; i++) {
				if (list[i] != null) {
					// The Animator is looked up on the object itself, not its children; objects
					// without one are skipped.
					Animator anim = list[i].GetComponent<Animator>();
					if (anim != null) {
						if (type == MecanimWeightType.Layer) {
							anim.SetLayerWeight(l, w);
						} else if (MecanimWeightType.IKPosition == type) {
							anim.SetIKPositionWeight(goal, w);
						} else if (MecanimWeightType.IKRotation == type) {
							anim.SetIKRotationWeight(goal, w);
						} else if (MecanimWeightType.LookAt == type) {
							// Without part weights the single-argument overload is used, so the
							// other look-at weights take that overload's default values.
							if (setPartWeights) {
								anim.SetLookAtWeight(w, b, h, e, c);
							} else {
								anim.SetLookAtWeight(w);
							}
						}
					}
				}
			}
			// The pooled object list is returned before the node finishes.
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails() {
			// The Layer type shows layer and weight, the IK types show goal and type, and LookAt
			// shows only type and weight.
			if (type == MecanimWeightType.Layer) {
				return usedObject + ": Layer " + layer + ", Weight " + weight;
			} else if (MecanimWeightType.IKPosition == type || MecanimWeightType.IKRotation == type) {
				return usedObject + ": " + goal + " " + type + " " + weight;
			} else return usedObject + ": " + type + " " + weight;
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
