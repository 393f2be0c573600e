using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Filter")]
	[EditorHelp("Audio Chorus Filter", "Changes settings of an audio chorus filter component on a game object.\nIf the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).", "")]
	public class AudioChorusFilterNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Audio Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Set Delay", "Change the chorus delay of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDelay = false;
		
		[EditorHelp("Delay (ms)", "The chorus delay in milliseconds (0.1 to 100).\nDefault value: 40.0", "")]
		[EditorLayout("setDelay", true, endCheckGroup = true)]
		public SchematicFloat delay = new SchematicFloat(40.0f);
		
		[EditorHelp("Set Depth", "Change the chorus modulation depth of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDepth = false;
		
		[EditorHelp("Depth", "The chorus modulation detph (0 to 1).\nDefault value: 0.03", "")]
		[EditorLayout("setDepth", true, endCheckGroup = true)]
		public SchematicFloat depth = new SchematicFloat(0.03f);
		
		[EditorHelp("Set Dry Mix", "Change the dry mix of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDryMix = false;
		
		[EditorHelp("Dry Mix", "The volume of original signal to pass to output (0 to 1).\nDefault value: 0.5", "")]
		[EditorLayout("setDryMix", true, endCheckGroup = true)]
		public SchematicFloat dryMix = new SchematicFloat(0.5f);
		
		[EditorHelp("Set Rate", "Change the chorus modulation rate of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setRate = false;
		
		[EditorHelp("Rate (hz)", "The chorus modulation rate in hertz (0 to 20).\nDefault value: 0.8", "")]
		[EditorLayout("setRate", true, endCheckGroup = true)]
		public SchematicFloat rate = new SchematicFloat(0.8f);
		
		[EditorHelp("Set Wet Mix 1", "Change the wet mix 1 of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setWetMix1 = false;
		
		[EditorHelp("Wet Mix 1", "The volume of 1st chorus tap (0 to 1).\nDefault value: 0.5", "")]
		[EditorLayout("setWetMix1", true, endCheckGroup = true)]
		public SchematicFloat wetMix1 = new SchematicFloat(0.5f);
		
		[EditorHelp("Set Wet Mix 2", "Change the wet mix 2 of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setWetMix2 = false;
		
		[EditorHelp("Wet Mix 2", "The volume of 2nd chorus tap (0 to 1).\nThis tap is 90 degrees out of phase of the first tap.\nDefault value: 0.5", "")]
		[EditorLayout("setWetMix2", true, endCheckGroup = true)]
		public SchematicFloat wetMix2 = new SchematicFloat(0.5f);
		
		[EditorHelp("Set Wet Mix 3", "Change the wet mix 3 of the audio chorus filter.", "")]
		[EditorInfo(separator = true)]
		public bool setWetMix3 = false;
		
		[EditorHelp("Wet Mix 3", "The volume of 3rd chorus tap (0 to 1).\nThis tap is 90 degrees out of phase of the second tap.\nDefault value: 0.5", "")]
		[EditorLayout("setWetMix3", true, endCheckGroup = true)]
		public SchematicFloat wetMix3 = new SchematicFloat(0.5f);
		
#region Public Methods
		public AudioChorusFilterNode()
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
					AudioChorusFilter filter = ComponentHelper.Get<AudioChorusFilter>(objects[i]);
					
					if (filter != null)
					{
						if (setDelay)
						{
							filter.delay = delay.GetValue(schematic);
						}

						if (setDepth)
						{
							filter.depth = depth.GetValue(schematic);
						}
						
						if (setDryMix)
						{
							filter.dryMix = dryMix.GetValue(schematic);
						}
						
						if (setRate)
						{
							filter.rate = rate.GetValue(schematic);
						}
						
						if (setWetMix1)
						{
							filter.wetMix1 = wetMix1.GetValue(schematic);
						}
						
						if (setWetMix2)
						{
							filter.wetMix2 = wetMix2.GetValue(schematic);
						}
						
						if (setWetMix3)
						{
							filter.wetMix3 = wetMix3.GetValue(schematic);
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
