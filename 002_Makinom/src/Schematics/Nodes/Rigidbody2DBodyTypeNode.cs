/*
 * Sets bodyType on the Rigidbody2D components found from the selected object, then always
 * continues to next. The search goes through usedObject.GetAllComponents, so scope decides whether
 * one body or many change. It can look on the object, its parents, its children or from its root.
 */
namespace Makinom.Schematics.Nodes {
	using System;
	using UnityEngine;
	using System.Collections.Generic;

	[EditorHelp("Rigidbody2D Body Type", "Changes the physical behaviour type (body type) of a 'Rigidbody2D'.", "")]
	[NodeInfo("Game Object/Rigidbody")]
	public class Rigidbody2DBodyTypeNode : BaseSchematicNode {

		/// <summary>
		/// Static is the default, so a newly placed node makes bodies immovable under physics
		/// unless another type is picked.
		/// </summary>
		[EditorHelp("Body Type", "Select the type that should be used.", "")]
		public RigidbodyType2D type = RigidbodyType2D.Static;

		[EditorInfo(separator = true, titleLabel = "Rigidbody Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of rigidbodies that will be used:\n- Single: A single rigidbody attached to the game object.\n- In Children: A single rigidbody attached to the game object or any child object.\n- In Parent: A single rigidbody attached to the game object or any parent object.\n- From Root: A single rigidbody attached to the game object's root or any child object (from the root).\n- All: All rigidbodies attached to the game object.\n- All In Children: All rigidbodies attached to the game object and child objects.\n- All In Parent: All rigidbodies attached to the game object and parent objects.\n- All From Root: All rigidbodies attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		#region Constructor

		public Rigidbody2DBodyTypeNode() : base() {}

		#endregion

		#region Execution

		public override void Execute(Schematic schematic) {
			// When no body matches, the loop runs zero times and the node still continues to next.
			List<Rigidbody2D> targetRigidBodies = usedObject.GetAllComponents<Rigidbody2D>(schematic, scope);
			for (int i=0; i<targetRigidBodies.Count; i++) {
				if (targetRigidBodies[i] != null) {
					//set the values
					targetRigidBodies[i].bodyType = type;
				}
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails() {
			return usedObject.ToString() + ": " + type.ToString();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}

		#endregion

	}

}
