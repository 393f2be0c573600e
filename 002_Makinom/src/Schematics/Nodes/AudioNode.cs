/*
 * Three schematic nodes that change settings on a Unity audio filter component (high pass, low
 * pass and reverb) on the game objects picked by an object selection. All three follow the same
 * path. SetData loads the selection from saved data. Execute resolves the selection to a list of
 * game objects and skips entries without an AudioSource or AudioListener. It gets the filter
 * through ComponentHelper.Get and writes only the properties whose bool flag is on, each value
 * read from a SchematicFloat. The list then goes to Maki.Pooling.GameObjectLists, and the
 * schematic continues with next.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// High pass filter node.
    /// </summary>
	[EditorHelpAttribute("Audio High Pass Filter", 
	                     "Changes settings of an audio high pass filter component on a game object.\n" +
	                     "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).",
	                   "")]
    [NodeInfo("Animation + Audio/Audio Filter")]
    public class AudioHighPassFilterNode : BaseSchematicNode
    {
        /// <summary>
        /// The audio object to change.
        /// </summary>
		[EditorInfo(titleLabel="Audio Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Set cutoff frequency?
        /// </summary>
		[EditorHelpAttribute("Set Cutoff Frequency",
		                     "Change the cutoff frequency of the audio high pass filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setCutoffFrequency = false;

        /// <summary>
        /// The new cutoff frequency.
        /// </summary>
		[EditorHelpAttribute("Cutoff Frequency (hz)",
		                     "Highpass cutoff frequency in hertz (10 to 22000).\n" +
		                     "Default value: 5000",
		                     "")]
        [EditorLayout("setCutoffFrequency", true, endCheckGroup=true)]
        public SchematicFloat cutoffFrequency = new SchematicFloat(5000.0f);

        /// <summary>
        /// Set highpass resonance Q?
        /// </summary>
		[EditorHelpAttribute("Set Highpass Resonance Q",
		                     "Change the highpass resonance Q of the audio high pass filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setHighpassResonanceQ = false;

        /// <summary>
        /// The new highpass resonance Q.
        /// </summary>
		[EditorHelpAttribute("Highpass Resonance Q",
		                     "Determines how much the filter's self-resonance is dampened (1 to 10).\n" +
		                     "Higher Highpass resonance Q indicates a lower rate of energy loss i.e. the oscillations die out more slowly.\n" +
		                     "Default value: 1.0",
		                     "")]
        [EditorLayout("setHighpassResonanceQ", true, endCheckGroup=true)]
		public SchematicFloat highpassResonanceQ = new SchematicFloat(1.0f);

        /// <summary>
        /// Restores the node from saved data. base.SetData runs first, then the object selection is
        /// loaded from a nested data object stored under the key "audioObject", which is not the
        /// field's own name.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // If no nested data object is stored under that key, usedObject stays as it is after
            // base.SetData. For a freshly created node, that is the default selection from its
            // field initializer.
            if (data.Contains<DataObject>("audioObject"))
            {
                usedObject.SetData(data.GetFile("audioObject"));
            }
        }

        /// <summary>
        /// Applies the enabled settings to each matching object and then continues with next. No
        /// branch depends on whether any filter was changed, so an empty selection, or one where
        /// every object is skipped, still reaches next.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // GetObjects is called on every execution with the running schematic, so the resolved
            // list can differ from one run to the next.
            List<GameObject> objects = usedObject.GetObjects(schematic);
            // Objects are handled one at a time in list order; nothing carries over between
            // iterations except the node's own fields.
            for (int i = 0; i < objects.Count; i++)
            {
                // Null entries are skipped, and so are objects with neither an AudioSource nor an
                // AudioListener. Neither case raises an error. Unity's overloaded != also treats
                // destroyed objects as null here.
                if (objects[i] != null && (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    // ComponentHelper.Get supplies the filter for this object; the null check on
                    // the next line skips the object when no filter comes back.
                    AudioHighPassFilter filter = ComponentHelper.Get<AudioHighPassFilter>(objects[i]);
                    // Without a filter there is nothing to write, so the object is passed over and
                    // the loop moves on.
                    if (filter != null)
                    {
                        // A property is written only when its flag is on; with both flags off, no
                        // filter value changes. GetValue is called inside the loop, so the value
                        // is read again for every matching object. The result goes to the
                        // component as read, with no clamping to the 10 to 22000 range named in
                        // the help text.
                        if (setCutoffFrequency)
                        {
                            filter.cutoffFrequency = cutoffFrequency.GetValue(schematic);
                        }
                        // Independent of the cutoff flag: turning on only this one changes
                        // highpassResonanceQ and leaves cutoffFrequency at its current value on
                        // the component.
                        if (setHighpassResonanceQ)
                        {
                            filter.highpassResonanceQ = highpassResonanceQ.GetValue(schematic);
                        }
                    }
                }
            }

            // The list from GetObjects is handed to the pooled game object lists once the loop is
            // done, before control moves on. Nothing in this method reads the list after this
            // line.
            Maki.Pooling.GameObjectLists.Add(objects);
            // Single continuation; this node has no failure branch even when no object matched.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Editor summary shows only the object selection's text, not which filter settings are
        /// enabled.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// All three filter nodes in this file return the animation node color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }

    /// <summary>
    /// Audio low pass filter node.
    /// </summary>
	[EditorHelpAttribute("Audio Low Pass Filter", 
	                     "Changes settings of an audio low pass filter component on a game object.\n" +
	                     "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).",
	                   "")]
    [NodeInfo("Animation + Audio/Audio Filter")]
    public class AudioLowPassFilterNode : BaseSchematicNode
    {
        /// <summary>
        /// The audio object to change.
        /// </summary>
		[EditorInfo(titleLabel="Audio Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Set cutoff frequency?
        /// </summary>
		[EditorHelpAttribute("Set Cutoff Frequency",
		                     "Change the cutoff frequency of the audio low pass filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setCutoffFrequency = false;

        /// <summary>
        /// The new cutoff frequency.
        /// </summary>
		[EditorHelpAttribute("Cutoff Frequency (hz)",
		                     "Lowpass cutoff frequency in hertz (10 to 22000).\n" +
		                     "Default value: 5000",
		                     "")]
        [EditorLayout("setCutoffFrequency", true, endCheckGroup=true)]
        public SchematicFloat cutoffFrequency = new SchematicFloat(5000.0f);
        
        /// <summary>
        /// Set lowpass resonance Q?
        /// </summary>
		[EditorHelpAttribute("Set Lowpass Resonance Q",
		                     "Change the lowpass resonance Q of the low high pass filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setLowpassResonanceQ = false;
        
        /// <summary>
        /// The new lowpass resonance Q.
        /// </summary>
		[EditorHelpAttribute("Lowpass Resonance Q",
		                     "Determines how much the filter's self-resonance is dampened (1 to 10).\n" +
		                     "Higher Lowpass Resonance Q indicates a lower rate of energy loss i.e. the oscillations die out more slowly.\n" +
		                     "Default value: 1.0",
		                     "")]
        [EditorLayout("setLowpassResonanceQ", true, endCheckGroup=true)]
		public SchematicFloat lowpassResonanceQ = new SchematicFloat(1.0f);

        /// <summary>
        /// Loads saved data in the same order as the high pass node: base data first, then the
        /// selection from the nested "audioObject" entry.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // A missing "audioObject" entry leaves the selection unchanged instead of resetting
            // it.
            if (data.Contains<DataObject>("audioObject"))
            {
                usedObject.SetData(data.GetFile("audioObject"));
            }
        }

        /// <summary>
        /// Same flow as the high pass node, but targeting AudioLowPassFilter and its
        /// lowpassResonanceQ property.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // The selection is resolved against the schematic that runs this node.
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // The AudioSource or AudioListener requirement is checked before the filter is
                // requested, so objects without audio never reach ComponentHelper.Get.
                if (objects[i] != null && (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    // Only an AudioLowPassFilter is requested; a high pass filter on the same
                    // object is not touched.
                    AudioLowPassFilter filter = ComponentHelper.Get<AudioLowPassFilter>(objects[i]);
                    // A null result skips this object without stopping the loop.
                    if (filter != null)
                    {
                        // Example: with setCutoffFrequency on and the default value of 5000, every
                        // matching filter gets cutoffFrequency 5000, unless the SchematicFloat
                        // yields something else for this schematic.
                        if (setCutoffFrequency)
                        {
                            filter.cutoffFrequency = cutoffFrequency.GetValue(schematic);
                        }
                        // Written after the cutoff, so when both flags are on, each filter
                        // receives both values before the next object is handled.
                        if (setLowpassResonanceQ)
                        {
                            filter.lowpassResonanceQ = lowpassResonanceQ.GetValue(schematic);
                        }
                    }
                }
            }

            // The list is handed over after every object has been processed.
            Maki.Pooling.GameObjectLists.Add(objects);
            // Continues with next whether or not any filter was found.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Returns the selection's text as the node's editor detail.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// Same color as the other audio filter nodes.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }

    /// <summary>
    /// Audio reverb filter node.
    /// </summary>
	[EditorHelpAttribute("Audio Reverb Filter", 
	                     "Changes settings of an audio reverb filter component on a game object.\n" +
	                     "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).",
	                   "")]
    [NodeInfo("Animation + Audio/Audio Filter")]
    public class AudioReverbFilterNode : BaseSchematicNode
    {
        /// <summary>
        /// The audio object to change.
        /// </summary>
		[EditorInfo(titleLabel="Audio Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        /// <summary>
        /// Set decay HF ratio?
        /// </summary>
		[EditorHelpAttribute("Set Decay HF Ratio",
		                     "Change the decay HF ratio of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setDecayHFRatio = false;
        
        /// <summary>
        /// The new decay HF ratio.
        /// </summary>
		[EditorHelpAttribute("Decay HF Ratio",
		                     "The high-frequency to low-frequency decay time ratio (0.1 to 2).\n" +
		                     "Default value: 0.5",
		                     "")]
        [EditorLayout("setDecayHFRatio", true, endCheckGroup=true)]
		public SchematicFloat decayHFRatio = new SchematicFloat(0.5f);

        /// <summary>
        /// Set decay time?
        /// </summary>
		[EditorHelpAttribute("Set Decay Time",
		                     "Change the decay time of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setDecayTime = false;
        
        /// <summary>
        /// The new decay time.
        /// </summary>
		[EditorHelpAttribute("Decay Time",
		                     "The reverberation decay time at low-frequencies in seconds (1 to 20).\n" +
		                     "Default value: 1",
		                     "")]
        [EditorLayout("setDecayTime", true, endCheckGroup=true)]
		public SchematicFloat decayTime = new SchematicFloat(1.0f);

        /// <summary>
        /// Set density?
        /// </summary>
		[EditorHelpAttribute("Set Density",
		                     "Change the density of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setDensity = false;
        
        /// <summary>
        /// The new density.
        /// </summary>
		[EditorHelpAttribute("Density",
		                     "The reverberation density (modal density) in percent (0 to 100).\n" +
		                     "Default value: 100",
		                     "")]
        [EditorLayout("setDensity", true, endCheckGroup=true)]
		public SchematicFloat density = new SchematicFloat(100f);

        /// <summary>
        /// Set diffusion?
        /// </summary>
		[EditorHelpAttribute("Set Diffusion",
		                     "Change the diffusion of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setDiffusion = false;
        
        /// <summary>
        /// The new diffusion.
        /// </summary>
		[EditorHelpAttribute("Diffusion",
		                     "The reverberation diffusion (echo density) in percent (0 to 100).\n" +
		                     "Default value: 100",
		                     "")]
        [EditorLayout("setDiffusion", true, endCheckGroup=true)]
		public SchematicFloat diffusion = new SchematicFloat(100f);

        /// <summary>
        /// Set dry level?
        /// </summary>
		[EditorHelpAttribute("Set Dry Level",
		                     "Change the dry level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setDryLevel = false;
        
        /// <summary>
        /// The new dry level.
        /// </summary>
		[EditorHelpAttribute("Dry Level (mB)",
		                     "The mix level of dry signal in output in mB (-10000 to 0).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setDryLevel", true, endCheckGroup=true)]
		public SchematicFloat dryLevel = new SchematicFloat(0.0f);

        /// <summary>
        /// Set HF reference?
        /// </summary>
		[EditorHelpAttribute("Set HF Reference",
		                     "Change the HF reference of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setHfReference = false;
        
        /// <summary>
        /// The new HF reference.
        /// </summary>
		[EditorHelpAttribute("HF Reference (hz)",
		                     "The reference high frequency in hertz (20 to 20000).\n" +
		                     "Default value: 5000",
		                     "")]
        [EditorLayout("setHfReference", true, endCheckGroup=true)]
		public SchematicFloat hfReference = new SchematicFloat(5000.0f);
        
        /// <summary>
        /// Set LF reference?
        /// </summary>
		[EditorHelpAttribute("Set LF Reference",
		                     "Change the LF reference of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setLfReference = false;
        
        /// <summary>
        /// The new LF reference.
        /// </summary>
		[EditorHelpAttribute("LF Reference (hz)",
		                     "The reference low-frequency in hertz (20 to 1000).\n" +
		                     "Default value: 250",
		                     "")]
        [EditorLayout("setLfReference", true, endCheckGroup=true)]
		public SchematicFloat lfReference = new SchematicFloat(250.0f);

        /// <summary>
        /// Set reflections delay?
        /// </summary>
		[EditorHelpAttribute("Set Reflections Delay",
		                     "Change the reflections delay of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setReflectionsDelay = false;
        
        /// <summary>
        /// The new reflections delay.
        /// </summary>
		[EditorHelpAttribute("Reflections Delay (mB)",
		                     "The late reverberation level relative to room effect in mB (-10000 to 2000).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setReflectionsDelay", true, endCheckGroup=true)]
		public SchematicFloat reflectionsDelay = new SchematicFloat(0.0f);

        /// <summary>
        /// Set reflections level?
        /// </summary>
		[EditorHelpAttribute("Set Reflections Level",
		                     "Change the reflections level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setReflectionsLevel = false;
        
        /// <summary>
        /// The new reflections level.
        /// </summary>
		[EditorHelpAttribute("Reflections Level (mB)",
		                     "The early reflections level relative to room effect in mB (-10000 to 1000).\n" +
		                     "Default value: -10000",
		                     "")]
        [EditorLayout("setReflectionsLevel", true, endCheckGroup=true)]
		public SchematicFloat reflectionsLevel = new SchematicFloat(-10000.0f);

        /// <summary>
        /// Set reverb delay?
        /// </summary>
		[EditorHelpAttribute("Set Reverb Delay",
		                     "Change the reverb delay of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setReverbDelay = false;
        
        /// <summary>
        /// The new reverb delay.
        /// </summary>
		[EditorHelpAttribute("Reverb Delay (s)",
		                     "The late reverberation delay time relative to first reflection in seconds (0 to 1).\n" +
		                     "Default value: 0.04",
		                     "")]
        [EditorLayout("setReverbDelay", true, endCheckGroup=true)]
		public SchematicFloat reverbDelay = new SchematicFloat(0.04f);
        
        /// <summary>
        /// Set reverb level?
        /// </summary>
		[EditorHelpAttribute("Set Reverb Level",
		                     "Change the reverb level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setReverbLevel = false;
        
        /// <summary>
        /// The new reverb level.
        /// </summary>
		[EditorHelpAttribute("Reverb Level (mB)",
		                     "The late reverberation level relative to room effect in mB (-10000 to 2000).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setReverbLevel", true, endCheckGroup=true)]
		public SchematicFloat reverbLevel = new SchematicFloat(0.0f);
        
        /// <summary>
        /// Set room?
        /// </summary>
		[EditorHelpAttribute("Set Room",
		                     "Change the room effect level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setRoom = false;
        
        /// <summary>
        /// The new room.
        /// </summary>
		[EditorHelpAttribute("Room (mB)",
		                     "The room effect level at low frequencies in mB (-10000 to 0).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setRoom", true, endCheckGroup=true)]
		public SchematicFloat room = new SchematicFloat(0.0f);
        
        /// <summary>
        /// Set room HF?
        /// </summary>
		[EditorHelpAttribute("Set Room HF",
		                     "Change the room HF effect level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setRoomHF = false;
        
        /// <summary>
        /// The new room HF.
        /// </summary>
		[EditorHelpAttribute("Room HF (mB)",
		                     "The room effect high-frequency level in mB (-10000 to 0).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setRoomHF", true, endCheckGroup=true)]
		public SchematicFloat roomHF = new SchematicFloat(0.0f);
        
        /// <summary>
        /// Set room LF?
        /// </summary>
		[EditorHelpAttribute("Set Room LF",
		                     "Change the room LF effect level of the audio reverb filter.",
		                     "")]
        [EditorInfo(separator=true)]
        public bool setRoomLF = false;
        
        /// <summary>
        /// The new room LF.
        /// </summary>
		[EditorHelpAttribute("Room LF (mB)",
		                     "The room effect low-frequency level in mB (-10000 to 0).\n" +
		                     "Default value: 0",
		                     "")]
        [EditorLayout("setRoomLF", true, endCheckGroup=true)]
		public SchematicFloat roomLF = new SchematicFloat(0.0f);

        /// <summary>
        /// The saved-data layout matches the other two filter nodes: a nested "audioObject" entry
        /// holds the selection, and base.SetData runs before it.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Without that entry, the selection is not overwritten.
            if (data.Contains<DataObject>("audioObject"))
            {
                usedObject.SetData(data.GetFile("audioObject"));
            }
        }

        /// <summary>
        /// Fourteen reverb properties each have their own flag and value. Only the ones whose flag
        /// is on are written to each matching AudioReverbFilter. For example, with only setRoom and
        /// setRoomHF on at their defaults of 0, room and roomHF become 0, and the other twelve
        /// properties keep their current values on the component.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Resolved per execution, like the other filter nodes.
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // Objects need an AudioSource or AudioListener to be considered at all; others are
                // silently skipped.
                if (objects[i] != null && (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    // Only AudioReverbFilter is requested here, independent of any high or low
                    // pass filter on the same object.
                    AudioReverbFilter filter = ComponentHelper.Get<AudioReverbFilter>(objects[i]);
                    // When no filter is returned, none of the fourteen checks run for this object.
                    if (filter != null)
                    {
                        // The properties are written in a fixed order, from decay HF ratio to room
                        // LF. Every value is read with GetValue for each object, so
                        // state-dependent values are evaluated once per object per enabled
                        // property.
                        if (setDecayHFRatio)
                        {
                            filter.decayHFRatio = decayHFRatio.GetValue(schematic);
                        }
                        // Decay time is read in seconds per the help text; the code passes it
                        // through unchanged.
                        if (setDecayTime)
                        {
                            filter.decayTime = decayTime.GetValue(schematic);
                        }
                        // Density and diffusion are percentages in the help text (0 to 100); both
                        // default to 100.
                        if (setDensity)
                        {
                            filter.density = density.GetValue(schematic);
                        }
                        if (setDiffusion)
                        {
                            filter.diffusion = diffusion.GetValue(schematic);
                        }
                        // Dry level is a millibel value; the default of 0 is the top of its -10000
                        // to 0 range.
                        if (setDryLevel)
                        {
                            filter.dryLevel = dryLevel.GetValue(schematic);
                        }
                        // The HF and LF reference frequencies are set independently; turning on
                        // one does not imply the other.
                        if (setHfReference)
                        {
                            filter.hfReference = hfReference.GetValue(schematic);
                        }
                        if (setLfReference)
                        {
                            filter.lfReference = lfReference.GetValue(schematic);
                        }
                        if (setReflectionsDelay)
                        {
                            filter.reflectionsDelay = reflectionsDelay.GetValue(schematic);
                        }
                        // Reflections level defaults to -10000, the bottom of its stated range,
                        // unlike the other millibel values here, which default to 0.
                        if (setReflectionsLevel)
                        {
                            filter.reflectionsLevel = reflectionsLevel.GetValue(schematic);
                        }
                        // Reverb delay is in seconds with a default of 0.04, relative to the first
                        // reflection per the help text.
                        if (setReverbDelay)
                        {
                            filter.reverbDelay = reverbDelay.GetValue(schematic);
                        }
                        if (setReverbLevel)
                        {
                            filter.reverbLevel = reverbLevel.GetValue(schematic);
                        }
                        // Room, room HF and room LF are three separate flags, so each level can be
                        // changed alone.
                        if (setRoom)
                        {
                            filter.room = room.GetValue(schematic);
                        }
                        if (setRoomHF)
                        {
                            filter.roomHF = roomHF.GetValue(schematic);
                        }
                        if (setRoomLF)
                        {
                            filter.roomLF = roomLF.GetValue(schematic);
                        }
                    }
                }
            }

            // The list goes back after all objects are processed and before NodeFinished.
            Maki.Pooling.GameObjectLists.Add(objects);
            // No failure branch; the node always continues with next.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// The editor detail is limited to the object selection, as in the other filter nodes.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// Shares the animation node color with the other filter nodes.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
