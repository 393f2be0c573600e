using UnityEngine;
using UnityEngine.Audio;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer")]
	[EditorHelp("Audio Mixer Change Float", "Sets or resets the value of an exposed float parameter of an audio mixer.\nIf the parameter was set, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class AudioMixerChangeFloatNode : BaseSchematicCheckNode
	{
		[EditorHelp("Audio Mixer", "Select the audio mixer that will be used.", "")]
		public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
		
		[EditorHelp("Clear Value", "Resets the parameter to it's initial value.", "")]
		public bool clear = false;
		
		[EditorHelp("Parameter Name", "Define the name of the parameter.", "")]
		[EditorInfo(separator = true)]
		public SchematicString name = new SchematicString();

		[EditorHelp("Parameter Value", "The value the parameter will be set to.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout("clear", false, endCheckGroup = true)]
		public SchematicFloat value = new SchematicFloat();

#region Public Methods
		public AudioMixerChangeFloatNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			bool success = false;
			AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
			
			if (mixer != null)
			{
				if (clear)
				{
					success = mixer.ClearFloat(name.GetValue(schematic));
				}
				else
				{
					success = mixer.SetFloat(name.GetValue(schematic), value.GetValue(schematic));
				}	
			}			
			
			if (success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			return audioMixer.ToString() + ": " + name.ToString() + " = " + (clear ? "Clear" : value.ToString());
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
