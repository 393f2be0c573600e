using UnityEngine;
using UnityEngine.Audio;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer")]
	[EditorHelp("Set Output Mixer Group", "Set the output audio mixer group of an audio mixer.", "")]
	public class SetOutputMixerGroupNode : BaseSchematicNode
	{
		[EditorHelp("Audio Mixer", "Select the audio mixer that will be used.", "")]
		public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
		
		[EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.", "")]
		public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();
		
#region Public Methods
		public SetOutputMixerGroupNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
			
			if (mixer != null)
			{
				AudioMixerGroup group = outputMixerGroup.GetAudioMixerGroup(schematic);

				if (group != null)
				{
					mixer.outputAudioMixerGroup = group;
				}
			}

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return audioMixer.ToString() + ": " + outputMixerGroup.ToString();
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
