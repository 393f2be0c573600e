/*
 * Sets the global gravity of either the 3D or the 2D physics system from a schematic vector value,
 * then moves straight on to the next node.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Change Gravity", "Changes Physics.gravity or Physics2D.gravity.\nThe gravity influences all game objects with a 'Rigidbody' or 'Rigidbody2D' component.", "")]
	[NodeInfo(new string[] {"Movement/Movement","Function"})]
	public class ChangeGravityNode: BaseSchematicNode {
		[EditorHelp("Use 2D", "Change Physics2D.gravity instead of Physics.gravity.", "")]
		public bool use2D = false;
		
		[EditorInfo(titleLabel="Gravity Value", separator=true)]
		public SchematicVector3 gravity = new SchematicVector3(typeof(SchematicVector3_Gravity3DType));
		
		public override void Execute (Schematic schematic) {
			// Only one of the two gravity settings changes per execution. The other keeps its
			// current value, and the change affects every rigidbody of that physics system.
			if (use2D) {
				Physics2D.gravity = gravity.GetValue(schematic);
			} else {
				Physics.gravity = gravity.GetValue(schematic);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails () {
			return gravity.ToString()+(use2D?", 2D":", 3D");
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
