using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Filter")]
	[EditorHelp("Audio Distortion Filter", "Changes settings of an audio distortion filter component on a game object.\nIf the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).", "")]
	public class AudioDistortionFilterNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Audio Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Set Distortion Level", "Change the distortion level of the audio distortion filter.", "")]
		[EditorInfo(separator = true)]
		public bool setDistortion = false;
		
		[EditorHelp("Distortion Level", "The distortion value (0 to 1).\nDefault value: 0.5", "")]
		[EditorLayout("setDistortion", true, endCheckGroup = true)]
		public SchematicFloat distortionLevel = new SchematicFloat(0.5f);
		
#region Public Methods
		public AudioDistortionFilterNode()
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
					AudioDistortionFilter filter = ComponentHelper.Get<AudioDistortionFilter>(objects[i]);
					
					if (filter != null)
					{
						if (setDistortion)
						{
							filter.distortionLevel = distortionLevel.GetValue(schematic);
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
