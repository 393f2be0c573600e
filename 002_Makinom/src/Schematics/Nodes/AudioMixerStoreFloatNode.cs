using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer")]
	[EditorHelp("Audio Mixer Store Float", "Stores the value of an exposed float parameter of an audio mixer into a float variable.\nIf the parameter exists, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class AudioMixerStoreFloatNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();

		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
		[EditorInfo(separator = true)]
		public FloatOperator floatOperator = FloatOperator.Set;

		[EditorHelp("Audio Mixer", "Select the audio mixer that will be used.", "")]
		[EditorInfo(separator = true, titleLabel = "Audio Mixer Settings")]
		public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
		
		[EditorHelp("Parameter Name", "Define the name of the parameter.", "")]
		[EditorInfo(separator = true)]
		public SchematicString name = new SchematicString();

#region Public Methods
		public AudioMixerStoreFloatNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			bool success = false;
			AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
			
			if (mixer != null)
			{
				float value = 0;
				
				if (mixer.GetFloat(name.GetValue(schematic), out value))
				{
					success = true;

					string key = variable.key.GetValue(schematic);
					List<VariableHandler> handlers = variable.GetHandlers(schematic);

					for (int i = 0; i < handlers.Count; i++)
					{
						variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
					}

					Maki.Pooling.VariableHandlerLists.Add(handlers);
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
			return variable.ToString() + " = " + name.ToString() + "(" + audioMixer.ToString() + ")";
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
