/*
 * Applies one set of audio source changes to every audio source found on the selected objects.
 * Execute gets a pooled object list. For single scopes it asks ComponentHelper for one source per
 * object; for other scopes it asks for an array per object. Each non-null source is passed, with
 * the schematic, to settings.Change, and objects without a matching source are skipped. The list
 * goes back to the pool only after both loops have finished with it, and the node then continues
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Audio source settings node
	[EditorHelp ("Audio Source Settings", "Changes the settings of a game object's audio source component.")]
	[NodeInfo ("Animation + Audio/Audio")]
	public class AudioSourceSettingsNode : BaseSchematicNode
	{
		// The game object to use
		[EditorHelp ("Audio Object", "Select the game object that will be used.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

		// The scope of audio the game object to look for audio sources on the game object
		[EditorHelp ("Scope", "Select the scope of audio sources that will be used:\n- Single: A single audio source attached to the game object.\n" +
			"- In Children: A single audio source attached to the game object or any child object.\n" +
			"- In Parent: A single audio source attached to the game object or any parent object.\n" +
			"- From Root: A single audio source attached to the game object's root or any child object (from the root).\n" +
			"- All: All audio sources attached to the game object.\n" +
			"- All In Children: All audio sources attached to the game object and child objects.\n" +
			"- All In Parent: All audio sources attached to the game object and parent objects.\n" +
			"- All From Root: All audio sources attached to the game object's root and child objects (from the root).")]
		[EditorLayout (endCheckGroup = true)]
		public ComponentScope scope = ComponentScope.Single;

		// The settings to change
		public ChangeAudioSettings settings = new ChangeAudioSettings ();

		// Set data
		public override void SetData (DataObject data)
		{
			// Call base function
			base.SetData (data);

			// Get node-specific values
			if (data.Contains<DataObject> ("audioObject")) {
				// A missing "audioObject" key leaves the current selection in place.
				usedObject.SetData (data.GetFile ("audioObject"));
			}
		}

		// On execute
		public override void Execute (Schematic schematic)
		{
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
						// A null result means the object has no source in that scope, and it is
						// skipped.
						settings.Change (audioSource, schematic);
					}
				}
			} else {
				// Loop through all objects
				for (int i = 0; i < objects.Count; i++) {
					// Get all audio sources
					AudioSource[] audioSources = ComponentHelper.GetAll<AudioSource> (objects [i], scope);

					// Check audio sources
					if (audioSources != null) {
						// Loop through all audio sources
						for (int j = 0; j < audioSources.Length; j++) {
							// Every source in the array gets the same settings, applied one after
							// another in array order.
							settings.Change (audioSources [j], schematic);
						}
					}
				}
			}

			// Add game object list to the pool
			Maki.Pooling.GameObjectLists.Add (objects);

			// Finish the execution of the current node
			schematic.NodeFinished (next);
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// Shows only the object selection, not the changed settings.
			return usedObject.ToString ();
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
