using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[Makinom.NodeInfo("Animation + Audio/Audio Mixer")]
	[EditorHelp("Transition To Snapshots", "Transitions an audio mixer to a weighted mixture of snapshots.\nThe weight weill be ignored if only one snapshot is found/used.", "")]
	public class TransitionToSnapshotNode : BaseSchematicNode
	{
		[EditorHelp("Audio Mixer", "Select the audio mixer that will be used.", "")]
		public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();

		[EditorHelp("Wait", "Wait for the transition to finish.", "")]
		public bool wait = false;

		[EditorHelp("Time to Reach (s)", "The relative time in seconds after which the snapshots should be reached from any current state.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat time = new SchematicFloat(1);

		[EditorArray(false, "Add Snapshot", "Adds a snapshot to the transition.\nThe weight weill be ignored if only one snapshot is found/used.", "", "Remove", "Removes this snapshot.", "", noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Snapshot", "Define the snapshot's name and weight.\nThe weight weill be ignored if only one snapshot is found/used.", "" })]
		public AudioMixerSnapshotTransition[] snapshot = new AudioMixerSnapshotTransition[] { new AudioMixerSnapshotTransition() };
		
		private List<AudioMixerSnapshot> snapshotList;
		private List<float> weightList;

#region Public Methods
		public TransitionToSnapshotNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			float inTime = time.GetValue(schematic);
			AudioMixer mixer = audioMixer.GetAudioMixer(schematic);

			if (mixer != null)
			{
				ArrayHelper.GetBlank<AudioMixerSnapshot>(ref snapshotList);
				ArrayHelper.GetBlank<float>(ref weightList);

				for (int i = 0; i < snapshot.Length; i++)
				{
					AudioMixerSnapshot snap = mixer.FindSnapshot(snapshot[i].name.GetValue(schematic));

					if (snap != null)
					{
						snapshotList.Add(snap);
						weightList.Add(snapshot[i].weight.GetValue(schematic));
					}
				}

				if (snapshotList.Count == 1)
				{
					snapshotList[0].TransitionTo(inTime);
				}
				else if (snapshotList.Count > 0)
				{
					mixer.TransitionToSnapshots(snapshotList.ToArray(), weightList.ToArray(), inTime);
				}

				weightList.Clear();
				snapshotList.Clear();
			}

			if (wait && inTime > 0)
			{
				schematic.StartTime(inTime, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			return audioMixer.ToString();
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
