using UnityEngine;
using UnityEngine.Audio;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer", "Animation + Audio/Music")]
	[EditorHelp("Set Music Channel Output", "Set the output of a music channel to a defined audio mixer group.", "")]
	public class SetMusicChannelOutputNode : BaseSchematicNode
	{
		[EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;

		[EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.", "")]
		[EditorInfo(separator = true)]
		public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();

#region Public Methods
		public SetMusicChannelOutputNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			Maki.Audio[channel].SetOutput(outputMixerGroup.GetAudioMixerGroup(schematic));

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return channel.ToString() + ": " + outputMixerGroup.ToString();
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
