/*
 * Plays one audio clip at a world position through Unity's AudioSource.PlayClipAtPoint. Position
 * and volume are read from schematic values at run time, and the node can hold the schematic for
 * the clip's length.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Play sound at point node
	[EditorHelp ("Play Sound At Point", "Plays a sound at a defined position.\nThis will create an audio source at the position and disposes of it afterwards.")]
	[NodeInfo ("Animation + Audio/Audio")]
	public class PlaySoundAtPointNode : BaseSchematicNode
	{
		// Position
		[EditorInfo (titleLabel = "Position")]
		public SchematicVector3 position = new SchematicVector3 ();

		// Audio clip to be played
		[EditorHelp ("Audio Clip", "Select the audio clip that will be played.")]
		[EditorInfo (separator = true, titleLabel = "Audio Settings")]
		public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection ();

		// Wait until the audio clip has finished
		[EditorHelp ("Wait", "Wait until the audio clip has finished before the next node is executed.")]
		public bool wait = false;

		// The volume of the sound
		[EditorHelp ("Volume", "The volume the audio clip will be played with.")]
		[EditorInfo (separator = true)]
		public SchematicFloat volume = new SchematicFloat (1);

		// On execute
		public override void Execute (Schematic schematic)
		{
			// Set duration and audio clip
			float duration = -1;
			// Duration stays -1 when no clip is found; no sound plays, the wait check below fails,
			// and the node finishes immediately. With a 3.5 s clip and wait on, the next node
			// starts after a 3.5 s timer.
			AudioClip tmpAudioClip = audioClip.GetAudioClip (schematic);

			// Check audio clip
			if (tmpAudioClip != null) {
				// Set clip length
				duration = tmpAudioClip.length;

				// Play clip at point
				AudioSource.PlayClipAtPoint (tmpAudioClip, position.GetValue (schematic), volume.GetValue (schematic));
			}

			// Check wait
			if (wait && duration > 0) {
				// Start a time timer
				schematic.StartTime (duration, next);
			} else {
				// Finish the execution of the current node
				schematic.NodeFinished (next);
			}
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// Lists the clip, the position and a "(wait)" marker when wait is on.
			return audioClip.ToString () + " at " + position.ToString () + (wait ? " (wait)" : "");
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
