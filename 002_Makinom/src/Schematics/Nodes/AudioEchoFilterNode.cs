using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Filter")]
	[EditorHelp("Audio Echo Filter", "Changes settings of an audio echo filter component on a game object.\nIf the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).", "")]
	public class AudioEchoFilterNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Audio Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Set Decay Ratio", "Change the decay ratio of the audio echo filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDedayRatio = false;
		
		[EditorHelp("Decay Ratio", "The echo decay per delay (0 to 1).\n1.0 = No decay, 0.0 = total decay (i.e. simple 1 line delay).Default value: 0.5", "")]
		[EditorLayout("setDedayRatio", true, endCheckGroup = true)]
		public SchematicFloat decayRatio = new SchematicFloat(0.5f);
		
		[EditorHelp("Set Delay", "Change the delay of the audio echo filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDelay = false;
		
		[EditorHelp("Delay (ms)", "The echo delay in milliseconds (10 to 5000).\n1.0 = No decay, 0.0 = total decay (i.e. simple 1 line delay).Default value: 500", "")]
		[EditorLayout("setDelay", true, endCheckGroup = true)]
		public SchematicFloat delay = new SchematicFloat(500.0f);
		
		[EditorHelp("Set Dry Mix", "Change the dry mix of the audio echo filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDryMix = false;
		
		[EditorHelp("Dry Mix", "The volume of original signal to pass to output (0 to 1).\nDefault value: 1.0", "")]
		[EditorLayout("setDryMix", true, endCheckGroup = true)]
		public SchematicFloat dryMix = new SchematicFloat(1);
		
		[EditorHelp("Set Wet Mix", "Change the dry mix of the audio echo filter.", "")]
		[EditorInfo(separator = true)]
		public bool setWetMix = false;
		
		[EditorHelp("Wet Mix", "The volume of echo signal to pass to output (0 to 1).\nDefault value: 1.0", "")]
		[EditorLayout("setWetMix", true, endCheckGroup = true)]
		public SchematicFloat wetMix = new SchematicFloat(1);
		
#region Public Methods
		public AudioEchoFilterNode()
		{
		}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("audioObject"))
			{
				usedObject.SetData(data.GetFile("audioObject"));
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			List<GameObject> objects = usedObject.GetObjects(schematic);
			
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null && (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
				{
					AudioEchoFilter filter = ComponentHelper.Get<AudioEchoFilter>(objects[i]);
					
					if (filter != null)
					{
						if (setDedayRatio)
						{
							filter.decayRatio = decayRatio.GetValue(schematic);
						}
						
						if (setDelay)
						{
							filter.delay = delay.GetValue(schematic);
						}
						
						if (setDryMix)
						{
							filter.dryMix = dryMix.GetValue(schematic);
						}
						
						if (setWetMix)
						{
							filter.wetMix = wetMix.GetValue(schematic);
						}
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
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
