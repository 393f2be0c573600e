using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer", "Animation + Audio/Audio")]
	[EditorHelp("Set Audio Source Output", "Set the output of an audio source to a defined audio mixer group.", "")]
	public class SetAudioSourceOutputNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Audio Source")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of audio sources that will be used:\n- Single: A single audio source attached to the game object.\n- In Children: A single audio source attached to the game object or any child object.\n- In Parent: A single audio source attached to the game object or any parent object.\n- From Root: A single audio source attached to the game object's root or any child object (from the root).\n- All: All audio sources attached to the game object.\n- All In Children: All audio sources attached to the game object and child objects.\n- All In Parent: All audio sources attached to the game object and parent objects.\n- All From Root: All audio sources attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.", "")]
		[EditorInfo(separator = true)]
		public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();

#region Public Methods
		public SetAudioSourceOutputNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			AudioMixerGroup group = outputMixerGroup.GetAudioMixerGroup(schematic);
			List<AudioSource> sources = usedObject.GetAllComponents<AudioSource>(schematic, scope);
			
			for (int i = 0; i < sources.Count; i++)
			{
				if (sources[i] != null)
				{
					sources[i].outputAudioMixerGroup = group;
				}
			}

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + outputMixerGroup.ToString();
		}
#endregion
		
#region Editor
#if UNITY_EDITOR
		public override Color EditorColor
		{
			get { return Makinom.Maki.EditorSettings.animationNodeColor; }
		}
#endif
#endregion
	}
}
