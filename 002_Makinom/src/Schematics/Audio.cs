/*
 * Holds the asset picks that audio nodes use. Single mixer and mixer group wrappers cache a
 * resolved asset. List classes hand out one entry per call in sequence, reversed sequence or
 * random order. Selection classes either use a directly chosen asset or look one up in the running
 * schematic's resource lists. The list classes fill their entries through SetMixer or
 * SetMixerGroup, which store runtime objects through the wrappers' setters, and GetMixer or
 * GetMixerGroup read them back through the getters. Each list instance keeps its own position
 * between calls, so one instance serves one rotation.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.Audio;

using System;

using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region SchematicAudioMixerSingle

    /// <summary>
    /// Wraps one audio mixer entry: the asset source chosen in the editor, plus a cached mixer that
    /// can also be set at runtime.
    /// </summary>
    public class SchematicAudioMixerSingle : BaseData
    {
        /// <summary>
        /// Filled on the first read of Mixer or by its setter; while it holds a mixer, the asset
        /// source is not read again.
        /// </summary>
        private AudioMixer usedMixer;

        #region Values

        [EditorHelp("Audio Mixer", "Select the audio mixer you want to use.")]
        public AssetSource<AudioMixer> mixer = new AssetSource<AudioMixer>();

        #endregion Values

        #region Unity functions

        /// <summary>
        /// Loads the stored values through the base class first, then hands the asset source the
        /// same data together with the key "mixer" so it can take over what is stored under that
        /// key.
        /// </summary>
        public override void SetData(DataObject data)
		{
            base.SetData(data);
			
			mixer.Upgrade(data, "mixer");
		}

        #endregion Unity functions

        #region Functions
        
        /// <summary>
        /// Returns the cached mixer and falls back to the asset source only while the cache is
        /// null, so a mixer set through the setter wins over the editor asset. Setting null makes
        /// the next read fall back to the asset source again.
        /// </summary>
        public AudioMixer Mixer
        {
            get
            {
                if(usedMixer == null)
                    usedMixer = mixer;
                
                return usedMixer;
            }
            set
            {
                usedMixer = value;
            }
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixerSingle

    #region SchematicAudioMixerGroupSingle

    /// <summary>
    /// Same as the mixer wrapper above, for one audio mixer group entry.
    /// </summary>
    public class SchematicAudioMixerGroupSingle : BaseData
    {
        private AudioMixerGroup usedMixerGroup;

        #region Values

        [EditorHelp("Audio Mixer Group", "Select the audio mixer group you want to use.")]
        public AssetSource<AudioMixerGroup> mixerGroup = new AssetSource<AudioMixerGroup>();

        #endregion Values

        #region Unity functions

        /// <summary>
        /// Base load first, then the asset source is given the data under the key "mixerGroup".
        /// </summary>
        public override void SetData(DataObject data)
		{
            base.SetData(data);
			
			mixerGroup.Upgrade(data, "mixerGroup");
		}

        #endregion Unity functions

        #region Functions
        
        /// <summary>
        /// A cached group wins over the asset source; a null cache makes the next read use the
        /// asset source.
        /// </summary>
        public AudioMixerGroup MixerGroup
        {
            get
            {
                if(usedMixerGroup == null)
                    usedMixerGroup = mixerGroup;
                
                return usedMixerGroup;
            }
            set
            {
                usedMixerGroup = value;
            }
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixerGroupSingle

    #region SchematicAudioMixer

    /// <summary>
    /// Ordered list of audio mixers that GetMixer walks through, one entry per call, keeping its
    /// place in currentIndex.
    /// </summary>
    public class SchematicAudioMixer : BaseData
    {
        #region Values

        [EditorHelp("Name", "The name of this audio mixer.\nWill only be displayed in the editor.")]
		[EditorInfo(expandWidth = true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the audio mixers will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio mixer.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// The editor keeps at least one entry (noRemoveCount 1), but SetMixer can replace the
        /// array with an empty one.
        /// </summary>
        [EditorArray(true, "Add Audio Mixer", "Adds an audio mixer.", "", "Remove", "Removes this audio mixer.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
		public SchematicAudioMixerSingle[] mixer = new SchematicAudioMixerSingle[]{new SchematicAudioMixerSingle()};

        /// <summary>
        /// Index of the next entry to return. The value -1 means no call has been made yet, so the
        /// start point still depends on useOrder.
        /// </summary>
        private int currentIndex = -1;

        #endregion Values

        #region Functions

        /// <summary>
        /// Replaces the whole list with new wrappers that hold the given mixers through the Mixer
        /// setter, so the new entries' editor asset sources are not read while those mixers are
        /// non-null. currentIndex is left as it was; the bounds check in GetMixer covers a shorter
        /// list.
        /// </summary>
        public void SetMixer(AudioMixer[] c)
        {
            mixer = new SchematicAudioMixerSingle[c.Length];
            
            for(int i = 0;i < c.Length;i++)
            {
                mixer[i] = new SchematicAudioMixerSingle();
                mixer[i].Mixer = c[i];
            }
        }
        
        /// <summary>
        /// Returns the mixer at currentIndex, then moves the index. Example with three entries: In
        /// Sequence returns entries 0, 1, 2, 0 and so on; In Reversed Sequence returns 2, 1, 0, 2.
        /// An entry whose mixer is null yields null, but the index still advances.
        /// </summary>
        public AudioMixer GetMixer()
        {
            // An empty list always yields null and leaves currentIndex untouched.
            if(mixer.Length == 0)
                return null;
            
            // The start point is chosen only on the first call. For Random the index stays -1 here
            // and is set below.
            if(currentIndex == -1)
            {
                if(useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if(ResourceOrderType.InReversedSequence == useOrder)
                {
                    currentIndex = mixer.Length-1;
                }
            }
            
            // Random draws a fresh index on every call and never advances it afterwards, so
            // repeats are possible.
            if(ResourceOrderType.Random == useOrder)
            {
                currentIndex = UnityWrapper.Range(0, mixer.Length);
            }
            
            AudioMixer _AudioMixer = null;
            
            // Guards against an index left out of range, for example after SetMixer shrank the
            // list.
            if(currentIndex >= 0
                && currentIndex < mixer.Length
                && mixer[currentIndex].Mixer != null)
            {
                _AudioMixer = mixer[currentIndex].Mixer;
            }
            
            // Wraps around: stepping past the last entry returns to 0, and stepping below 0
            // returns to the last entry.
            if(useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;
                if(currentIndex >= mixer.Length)
                {
                    currentIndex = 0;
                }
            }
            else if(ResourceOrderType.InReversedSequence == useOrder)
            {
                currentIndex--;
                if(currentIndex < 0)
                {
                    currentIndex = mixer.Length-1;
                }
            }
            
            return _AudioMixer;
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixer

    #region SchematicAudioMixerGroup

    /// <summary>
    /// Ordered list of audio mixer groups, handed out one per call by GetMixerGroup exactly as
    /// SchematicAudioMixer does for mixers.
    /// </summary>
    public class SchematicAudioMixerGroup : BaseData
    {
        #region Values

        [EditorHelp("Name", "The name of this audio mixer group.\nWill only be displayed in the editor.")]
		[EditorInfo(expandWidth = true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the audio mixer groups will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio mixer group.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        [EditorArray(true, "Add Audio Mixer Group", "Adds an audio mixer group.", "", "Remove", "Removes this audio mixer group.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
		public SchematicAudioMixerGroupSingle[] mixerGroup = new SchematicAudioMixerGroupSingle[]{new SchematicAudioMixerGroupSingle()};

        /// <summary>
        /// Stays -1 until the first call picks the start point from useOrder.
        /// </summary>
        private int currentIndex = -1;

        #endregion Values

        #region Functions

        /// <summary>
        /// Rebuilds the list from the given groups through the MixerGroup setter; currentIndex is
        /// kept.
        /// </summary>
        public void SetMixerGroup(AudioMixerGroup[] c)
        {
            mixerGroup = new SchematicAudioMixerGroupSingle[c.Length];
            
            for(int i = 0;i < c.Length;i++)
            {
                mixerGroup[i] = new SchematicAudioMixerGroupSingle();
                mixerGroup[i].MixerGroup = c[i];
            }
        }
        
        /// <summary>
        /// Returns the entry at currentIndex, then steps forward or backward with wrap-around;
        /// Random picks a new index on each call. Example with two entries in reversed sequence: 1,
        /// 0, 1, 0.
        /// </summary>
        public AudioMixerGroup GetMixerGroup()
        {
            if(mixerGroup.Length == 0)
                return null;
            
            if(currentIndex == -1)
            {
                if(useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if(ResourceOrderType.InReversedSequence == useOrder)
                {
                    currentIndex = mixerGroup.Length-1;
                }
            }
            
            if(ResourceOrderType.Random == useOrder)
            {
                currentIndex = UnityWrapper.Range(0, mixerGroup.Length);
            }
            
            AudioMixerGroup _AudioMixerGroup = null;
            
            // Yields null for an out-of-range index or an entry without a group; the index still
            // moves on.
            if(currentIndex >= 0
                && currentIndex < mixerGroup.Length
                && mixerGroup[currentIndex].MixerGroup != null)
            {
                _AudioMixerGroup = mixerGroup[currentIndex].MixerGroup;
            }
            
            if(useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;
                if(currentIndex >= mixerGroup.Length)
                {
                    currentIndex = 0;
                }
            }
            else if(ResourceOrderType.InReversedSequence == useOrder)
            {
                currentIndex--;
                if(currentIndex < 0)
                {
                    currentIndex = mixerGroup.Length-1;
                }
            }
            
            return _AudioMixerGroup;
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixerGroup

    #region SchematicAudioMixerSelection

    /// <summary>
    /// Chooses an audio mixer either as a direct asset or as a slot in the schematic's own mixer
    /// list.
    /// </summary>
    public class SchematicAudioMixerSelection : BaseData, ICustomVisualization
    {
        #region Values

        /// <summary>
        /// The value 0 selects the asset in the mixer field; any value n above 0 selects slot n-1
        /// of the schematic's mixers. The asset field is laid out only while this is 0.
        /// </summary>
        [EditorHelp("Audio Mixer", "Select the audio mixer that will be used.")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f, isTabPopup = true, tabPopupID = 6)]
        public int mixerID = 0;

        [EditorHelp("Audio Mixer Asset", "Select the audio mixer asset that will be used.")]
        [EditorInfo(indent = true)]
        [EditorLayout("mixerID", 0, endCheckGroup = true)]
        public AssetSource<AudioMixer> mixer = new AssetSource<AudioMixer>();

        #endregion Values

        #region Unity functions

        public override void SetData(DataObject data)
		{
            base.SetData(data);

			mixer.Upgrade(data, "mixer");
		}

        #endregion Unity functions

        #region Functions

        /// <summary>
        /// Example: mixerID 0 returns the asset source's mixer, while mixerID 3 asks the schematic
        /// for its mixer at index 2.
        /// </summary>
        public AudioMixer GetAudioMixer(Schematic schematic)
        {
            AudioMixer _AudioMixer;
            
            if(mixerID == 0)
            {
                _AudioMixer = mixer;
            }
            else
            {
                _AudioMixer = schematic.GetAudioMixer(mixerID-1);
            }
            
            return _AudioMixer;
        }

        /// <summary>
        /// Editor label: the asset's text, or "Audio Mixer 2" for mixerID 3.
        /// </summary>
        public override string ToString()
        {
            return mixerID == 0 ? mixer.ToString() : "Audio Mixer " + (mixerID-1);
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixerSelection

    #region SchematicAudioMixerGroupSelection

    /// <summary>
    /// Same selection rule as SchematicAudioMixerSelection, applied to audio mixer groups.
    /// </summary>
    public class SchematicAudioMixerGroupSelection : BaseData, ICustomVisualization
    {
        #region Values

        [EditorHelp("Audio Mixer Group", "Select the audio mixer  groupthat will be used.")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f, isTabPopup = true, tabPopupID = 7)]
        public int mixerGroupID = 0;

        [EditorHelp("Audio Mixer Group Asset", "Select the audio mixer group asset that will be used.")]
        [EditorInfo(indent = true)]
        [EditorLayout("mixerGroupID", 0, endCheckGroup = true)]
        public AssetSource<AudioMixerGroup> mixerGroup = new AssetSource<AudioMixerGroup>();

        #endregion Values

        #region Unity functions

        public override void SetData(DataObject data)
		{
            base.SetData(data);

			mixerGroup.Upgrade(data, "mixerGroup");
		}

        #endregion Unity functions

        #region Functions

        /// <summary>
        /// The value 0 uses the asset source; n above 0 asks the schematic for group n-1.
        /// </summary>
        public AudioMixerGroup GetAudioMixerGroup(Schematic schematic)
        {
            AudioMixerGroup _AudioMixerGroup;
            
            if(mixerGroupID == 0)
            {
                _AudioMixerGroup = mixerGroup;
            }
            else
            {
                _AudioMixerGroup = schematic.GetAudioMixerGroup(mixerGroupID-1);
            }
            
            return _AudioMixerGroup;
        }

        public override string ToString()
        {
            return mixerGroupID == 0 ? mixerGroup.ToString() : "Audio Mixer Group " + (mixerGroupID-1);
        }

        #endregion Functions
    }

    #endregion SchematicAudioMixerGroupSelection

    #region SchematicAudioClipSelection

    /// <summary>
    /// Same selection rule, applied to audio clips: 0 means the clip asset, and n above 0 means the
    /// schematic's clip n-1.
    /// </summary>
    public class SchematicAudioClipSelection : BaseData, ICustomVisualization
    {
        #region Values

        [EditorHelp("Audio Clip", "Select the audio clip that will be used.")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f, isTabPopup = true, tabPopupID = 3)]
        public int clipID = 0;
        
        [EditorHelp("Audio Clip Asset", "Select the audio clip asset that will be used.")]
        [EditorInfo(indent = true)]
        [EditorLayout("clipID", 0, endCheckGroup = true)]
        public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

        #endregion Values

        #region Unity functions

        public override void SetData(DataObject data)
		{
            base.SetData(data);

			clip.Upgrade(data, "clip");
		}

        #endregion Unity functions

        #region Functions

        /// <summary>
        /// Example: clipID 1 returns the schematic's clip at index 0.
        /// </summary>
        public AudioClip GetAudioClip(Schematic schematic)
        {
            AudioClip _AudioClip;
            
            if(clipID == 0)
            {
                _AudioClip = clip;
            }
            else
            {
                _AudioClip = schematic.GetAudioClip(clipID-1);
            }
            
            return _AudioClip;
        }

        /// <summary>
        /// Shows "Audio Clip 0" for clipID 1.
        /// </summary>
        public override string ToString()
        {
            return clipID == 0 ? clip.ToString() : "Audio Clip " + (clipID-1);
        }

        #endregion Functions
    }

    #endregion SchematicAudioClipSelection
}
