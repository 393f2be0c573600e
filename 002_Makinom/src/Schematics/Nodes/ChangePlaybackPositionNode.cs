/*
 * Moves the playback position either of a music channel or of audio sources found on selected
 * objects. With onObject off, the value goes to Maki.Audio at the given channel through SetTime or
 * SetPCM. With onObject on, each selected object is searched for one or all audio sources
 * according to the scope, and the value is written to their time or timeSamples. usePCM chooses
 * between seconds and sample position in both branches. The object list comes from the pool and is
 * returned to it once all sources are set.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Change playback position node
	[EditorHelp ("Change Playback Position", "Changes the playback position of the currently playing music clip.")]
	[NodeInfo ("Animation + Audio/Audio", "Animation + Audio/Music")]
	public class ChangePlaybackPositionNode : BaseSchematicNode
	{
		// The game object to use
		[EditorHelp ("Audio Object", "Select the game object that will be used.")]
		[EditorLayout ("onObject", true, autoInit = true)]
		public SchematicObjectSelection usedObject;

		// Whether to use PCM instead of time
		[EditorHelp ("Use PCM", "Use PCM instead of time to set the playback position.")]
		public bool usePCM = false;

		// The time or PCM
		[EditorHelp ("Time/PCM Position", "The time/PCM the music clip will be set to.\nValues below 0 will reset the position to 0.")]
		public SchematicFloat value = new SchematicFloat ();

		// Whether to play on an audio source on an object instead of the music
		[EditorHelp ("On Object", "Set the playback position of an audio source on a selected game object instead of the currently playing music.")]
		[EditorInfo (separator = true)]
		public bool onObject = false;

		// The scope of audio the game object to look for audio sources on the game object
		[EditorHelp ("Scope", "Select the scope of audio sources that will be used:\n- Single: A single audio source attached to the game object.\n" +
			"- In Children: A single audio source attached to the game object or any child object.\n" +
			"- In Parent: A single audio source attached to the game object or any parent object.\n" +
			"- From Root: A single audio source attached to the game object's root or any child object (from the root).\n" +
			"- All: All audio sources attached to the game object.\n" +
			"- All In Children: All audio sources attached to the game object and child objects.\n" +
			"- All In Parent: All audio sources attached to the game object and parent objects.\n" +
			"- All From Root: All audio sources attached to the game object's root and child objects (from the root).")]
		public ComponentScope scope = ComponentScope.Single;

		// Music channel to play the sound on
		[EditorHelp ("Music Channel", "Define the music channel that will be stored.\nThe default channel is 0.")]
		[EditorLimit (0, false)]
		[EditorLayout (elseCheckGroup = true, endCheckGroup = true)]
		public int channel = 0;

		// Set data
		public override void SetData (DataObject data)
		{
			// Call base function
			base.SetData (data);

			// Get node-specific values
			if (data.Contains<DataObject> ("audioObject") && onObject) {
				// The selection is built here only when onObject is already set and the data holds
				// "audioObject"; otherwise usedObject is left as it was.
				usedObject = new SchematicObjectSelection ();
				usedObject.SetData (data.GetFile ("audioObject"));
			}
		}

		// On execute
		public override void Execute (Schematic schematic)
		{
			// Check on object
			if (onObject) {
				// Get the game objects
				List<GameObject> objects = usedObject.GetObjects (schematic);

				// Check scope
				if (ComponentHelper.IsSingleScope (scope)) {
					// Loop through all objects
					for (int i = 0; i < objects.Count; i++) {
						// Get audio source
						AudioSource audioSource = ComponentHelper.GetSingle<AudioSource> (objects [i], scope);

						// Check audio source
						if (audioSource != null) {
							// Set time or PCM
							if (usePCM) {
								// The float is cast to int, so 1500.7 becomes sample 1500; the
								// value is read again for every source found.
								audioSource.timeSamples = (int)value.GetValue (schematic);
							} else {
								// Seconds; because the value is evaluated separately for each
								// audio source, sources can receive different results if the value
								// changes between reads.
								audioSource.time = value.GetValue (schematic);
							}
						}
					}
				} else {
					// Loop through all objects
					for (int i = 0; i < objects.Count; i++) {
						// Get all audio sources
						AudioSource[] audioSources = ComponentHelper.GetAll<AudioSource> (objects [i], scope);

						// Check audio sources
						if (audioSources != null) {
							// Set time or PCM
							if (usePCM) {
								// Scopes that return several sources write the same position to
								// each; a null array, when nothing is found, skips that object.
								for (int j = 0; j < audioSources.Length; j++) {
									// Each cast truncates toward zero, as on the single-source
									// path.
									audioSources [j].timeSamples = (int)value.GetValue (schematic);
								}
							} else {
								for (int j = 0; j < audioSources.Length; j++) {
									audioSources [j].time = value.GetValue (schematic);
								}
							}
						}
					}
				}

				// Add game object list to the pool
				Maki.Pooling.GameObjectLists.Add (objects);
			} else {
				// Set the playback position of a music channel
				if (usePCM) {
					// Set the PCM position of the music channel
					Maki.Audio [channel].SetPCM ((int)value.GetValue (schematic));
				} else {
					// Set the time position of the music channel
					Maki.Audio [channel].SetTime (value.GetValue (schematic));
				}
			}

			// Finish the execution of the current node
			schematic.NodeFinished (next);
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// Shows the object selection or the channel number, then whether the value is a PCM or
			// a time position.
			return (onObject ? usedObject.ToString () : "Channel " + channel) + (usePCM ? " PCM: " : " Time: ") + value.ToString ();
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
