/*
 * Reads one property of a legacy Animation clip state (length, speed, normalized speed, time,
 * normalized time or weight) and folds it into a float variable with the chosen operator. Execute
 * resolves the clip name and the variable key, then takes one of two paths. When the variable
 * targets the same objects as usedObject, each object writes its own clip value into its own
 * variables. Otherwise one object's value is applied to every handler of the variable set.
 * GetValue picks the property, and borrowed lists go back to the pool before the node finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Store Animation Value", "Stores a value of an animation clip into a float variable.", ""), NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyStoreAnimationValueNode : BaseSchematicNode {
		[EditorInfo(titleLabel="Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		
		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", ""), EditorInfo(separator=true)]
		public FloatOperator floatOperator = FloatOperator.Set;
		
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.", ""), EditorInfo(separator=true, titleLabel="Animation Settings")]
		public SchematicString name = new SchematicString();
		
		[EditorHelp("Value Type", "Select the value that will be used.", "")]
		public AnimationClipValue valueType = AnimationClipValue.Length;
		
		[EditorInfo(separator=true, titleLabel="Object Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public LegacyStoreAnimationValueNode() {
		}

		/// <summary>
		/// Older saved data keeps the object selection under "animate"; when that entry is present,
		/// it is loaded into usedObject after the base data.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);
			if (data.Contains<DataObject>("animate")) {
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute(Schematic schematic) {
			string animationName = name.GetValue(schematic);
			// An empty clip name skips all work, but the node still finishes and moves on to the
			// next node.
			if (animationName != "") {
				string key = variable.key.GetValue(schematic);
				// Per-object path: the variable handler is searched in the object and its
				// children, while the Animation must sit on the object itself. Objects lacking
				// either one, or the named clip, are skipped.
				if (variable.IsSameObject(usedObject)) {
					List<GameObject> list = usedObject.GetObjects(schematic);
					for (int i = 0; i < list.Count; i++) {
						if (list[i] != null) {
							ObjectVariablesComponent handler = list[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (handler != null) {
								Animation anim = list[i].GetComponent<Animation>();
								if (anim != null && anim[animationName] != null) {
									// E.g. a clip length of 2.5 with operator Add and a current
									// value of 1 leaves 3.5; with Set it leaves 2.5.
									variable.ChangeFloat(schematic, handler.Handler, key, GetValue(anim[animationName]), floatOperator);
								}
							}
						}
					}
					Maki.Pooling.GameObjectLists.Add(list);
				} else {
					// Only one object is read on this path, so the value is computed once and
					// reused for all handlers.
					GameObject tmp = usedObject.GetObject(schematic);
					if (tmp != null) {
						Animation anim = tmp.GetComponent<Animation>();
						if (anim != null && anim[animationName] != null) {
							float valueToUse = GetValue(anim[animationName]);
							List<VariableHandler> list = variable.GetHandlers(schematic);
							for (int i = 0; i < list.Count; i++) {
								variable.ChangeFloat(schematic, list[i], key, valueToUse, floatOperator);
							}
							Maki.Pooling.VariableHandlerLists.Add(list);
						}
					}
				}
			}
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Any value type not matched below yields 0.
		/// </summary>
		private float GetValue(AnimationState state) {
			if (valueType == AnimationClipValue.Length) {
				return state.length;
			} else if (AnimationClipValue.Speed == valueType) {
				return state.speed;
			} else if (AnimationClipValue.NormalizedSpeed == valueType) {
				return state.normalizedSpeed;
			} else if (AnimationClipValue.Time == valueType) {
				return state.time;
			} else if (AnimationClipValue.NormalizedTime == valueType) {
				return state.normalizedTime;
			} else if (AnimationClipValue.Weight == valueType) {
				return state.weight;
			} else return 0;
		}
		
		public override string GetNodeDetails() {
			return usedObject + ": " + variable + " " + floatOperator + " " + name + " " + valueType;
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
