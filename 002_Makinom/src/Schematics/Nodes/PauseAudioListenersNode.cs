/*
 * Sets Unity's global AudioListener.pause from a schematic bool each time the node runs (true
 * pauses, false unpauses), then moves on to the next node at once.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Pause audio listeners node
	[EditorHelp ("Pause Audio Listeners", "Pauses or unpauses all audio listeners in the scene.\nUses 'AudioListener.pause' to pause/unpause audio listener components.")]
	[NodeInfo ("Animation + Audio")]
	public class PauseAudioListenersNode : BaseSchematicNode
	{
		// Whether to pause or unpause
		[EditorInfo (titleLabel = "Pause/Unpause", label = "'true' will pause, 'false' will unpause.")]
		public SchematicBool pause = new SchematicBool ();

		// On execute
		public override void Execute (Schematic schematic)
		{
			// Change pause
			AudioListener.pause = pause.GetValue (schematic);

			// Finish the execution of the current node
			schematic.NodeFinished (next);
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// Shows the bool setting that decides between pausing and unpausing.
			return pause.ToString ();
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
