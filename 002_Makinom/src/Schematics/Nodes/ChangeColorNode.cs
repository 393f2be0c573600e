/*
 * A schematic node that sets, fades, flashes, blinks or stops colours on renderers, flying texts,
 * lights or reflected colour fields. It works on each game object in a selection. Execute collects
 * the objects, resolves the material property name and the delay between objects, and calls
 * Continue. Continue changes one object at a time and may play a sound on it. It then either calls
 * itself again at once or schedules itself through StartContinue after the delay. The list, index
 * and resolved values are instance state kept across these delayed calls, and Continue clears them
 * after the last object. The node finishes either right after the first object, or after the last
 * one, optionally plus the fade time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MakinomBehaviours = Makinom.Behaviours;
using MakinomReflection = Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp ("Change Color", "Changes or fades the color of renderers, lights or color fields/properties.\nFading can either fade to a color, flash to a color and back, start blinking to a color and back or stop all fading.", "")]
    [NodeInfo ("Animation + Audio/Fade", "Game Object/Renderer", "Game Object/Game Object", "Game Object/Light")]
    public class ChangeColorNode : BaseSchematicNode
    {
        /// <summary>
        /// Used only when the type is Field. Its className chooses which component is looked up,
        /// and its fieldName names the field whose fade is stopped.
        /// </summary>
        [EditorLayout ("type", ColorChangeType.Field, endCheckGroup = true, autoInit = true)]
        public MakinomReflection.ColorField colorField;

        /// <summary>
        /// Read once in Execute, only for renderers when setProp is on; otherwise "_Color" is used.
        /// </summary>
        [EditorLayout ("setProp", true, autoInit = true)]
        [EditorHelp ("Property Name", "The name of the property that will be faded.", "")]
        [EditorInfo (expandWidth = true)]
        public SchematicString prop;
        
        /// <summary>
        /// Used only for Fade, Flash and Blink. Its time value also sets how long the final wait
        /// lasts.
        /// </summary>
        [EditorLayout (autoInit = true, endCheckGroup = true)]
        public SchematicFadeColorSettings fadeSettings;
        
        /// <summary>
        /// Clip source used when useSoundType is off.
        /// </summary>
        [EditorLayout (elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
        [EditorHelp ("Audio Clip", "Select the audio clip that will be played.", "")]
        public SchematicAudioClipSelection audioClip;
        
        /// <summary>
        /// Plays the chosen clip on the game object that was just changed.
        /// </summary>
        [EditorInfo (separator = true)]
        [EditorLayout (endCheckGroup = true, autoInit = true)]
        public Schematics.PlayAudioSettings audio;

        /// <summary>
        /// Objects collected by Execute and walked by Continue through index. It is null whenever
        /// no run is in progress.
        /// </summary>
        private List <GameObject> list;

        [EditorHelp ("Color Type", "Select what will be changed:\n- Renderer: The color or property of 'Renderer' components.\n- Light: The color of 'Light' components.\n- Field: A color field or property of a component.", "")]
        public ColorChangeType type = ColorChangeType.Renderer;

        [EditorLayout ("type", ColorChangeType.Renderer)]
        [EditorHelp ("Set Property", "Define the name of the property that will be faded.\nIf disabled, the '_Color' property for fading the color is used.", "")]
        [EditorInfo (separator = true)]
        public bool setProp = false;

        [EditorLayout (endCheckGroup = true)]
        [EditorHelp ("Is Float", "The property that will be faded is a float value instead of a color.\nOnly the alpha value of the fade settings is used.", "")]
        public bool isFloat = false;

        /// <summary>
        /// Picks sharedMaterials over materials, for both setting and stopping.
        /// </summary>
        [EditorLayout (endCheckGroup = true)]
        [EditorHelp ("Shared Material", "The shared material is changed instead of the renderer's material.\nUsing shared materials will change this material in the project!\nAll objects using this material will be changed.", "")]
        public bool shared = false;
        
        [EditorHelp ("Fade", "Select if and how the float value will be faded over time:\n- None: The value is set directly.\n- Stop: The value stops fading.\n- Fade: The value is faded to the value.\n- Flash: The value is flashed, i.e. half of the time it'll fade to the value, half ot the time it will fade back.\n- Blink: The value starts blinking.", "")]
        [EditorInfo (separator = true)]
        public FadeType fadeType = FadeType.None;
        
        [EditorLayout ("fadeType", FadeType.Fade, FadeType.Flash, FadeType.Blink, needed = Needed.NotNull)]
        [EditorHelp ("Wait", "Wait until fading has finished before the next node is executed.", "")]
        public bool wait = false;
        
        /// <summary>
        /// Used only by None. When isFloat is on, only its alpha is written, through SetFloat.
        /// </summary>
        [EditorLayout ("fadeType", FadeType.None, endCheckGroup = true)]
        [EditorHelp ("Color", "The color that will be used.", "")]
        public Color color = Color.white;

        /// <summary>
        /// Passed on to Maki.Fade.RemoveColor when stopping a fade.
        /// </summary>
        [EditorLayout ("fadeType", FadeType.Stop, endCheckGroup = true)]
        [EditorHelp ("Reset Color", "Reset the color back to the starting color.", "")]
        public bool resetColor = false;

        [EditorInfo (separator = true, titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        [EditorHelp ("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        
        /// <summary>
        /// Read once per run into tmpTimeBetween.
        /// </summary>
        [EditorInfo (separator = true)]
        [EditorHelp ("Time Between (s)", "The time in seconds between changing two game objects.\nOnly used if greater than 0 and more than one game objects will be used.", "")]
        public SchematicFloat timeBetweenValue = new SchematicFloat ();
        
        /// <summary>
        /// When off, the schematic moves on after the first object while the other objects keep
        /// changing through scheduled Continue calls.
        /// </summary>
        [EditorHelp ("Wait Between", "Wait for all game objects to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        [EditorInfo (separator = true, titleLabel = "Audio Settings")]
        [EditorHelp ("Play Audio", "Play an audio clip when changing a game object.\nThe clip will be played on the game object and only if it is used (i.e. has the used component).", "")]
        public bool useAudio = false;
        
        [EditorLayout ("useAudio", true)]
        [EditorHelp ("Use Sound Type", "The assigned audio clip of a selected sound type will be used.\nIf the object doesn't have a 'Sound Assignment' component, no audio clip will be played and the next node will be executed immediately.", "")]
        public bool useSoundType = false;
        
        /// <summary>
        /// Looked up in the object's sound assignment components; used only when useSoundType is
        /// on.
        /// </summary>
        [EditorLayout ("useSoundType", true)]
        [EditorInfo (DataType.Property)]
        [EditorHelp ("Sound Type", "Select the sound type that will be played.", "")]
        public int soundTypeID = 0;
        
        
        /// <summary>
        /// Position in list of the object Continue will handle next. It is reset to 0 at the start
        /// and end of each run.
        /// </summary>
        private int index = 0;
        private float tmpTimeBetween = 0f;
        /// <summary>
        /// Material property used by UseRenderer. It is refreshed only for Renderer runs, which are
        /// the only runs that read it.
        /// </summary>
        private string tmpProperty = "_Color";
        
        public ChangeColorNode ()
        {
        }

        /// <summary>
        /// Maps stored keys onto the current fields. "useColorField" chooses Field or Renderer.
        /// "start" chooses Fade or Stop. "flash" is read after "start": when true, it turns any
        /// fade type but Stop into Flash; when false, it leaves the fade type as it is. A "color"
        /// sub-object is loaded into new fade settings only if the resulting fade type actually
        /// fades.
        /// </summary>
        public override void SetData (DataObject data)
        {
            base.SetData (data);
            
            if (data.Contains <bool> ("useColorField"))
            {
                bool useColorField = false;
                data.Get <bool> ("useColorField", ref useColorField);
                type = (useColorField ? ColorChangeType.Field : ColorChangeType.Renderer);
            }
            
            if (data.Contains <bool> ("start"))
            {
                bool start = false;
                data.Get <bool> ("start", ref start);
                fadeType = (start ? FadeType.Fade : FadeType.Stop);
            }
            
            if (data.Contains <bool> ("flash"))
            {
                bool flash = false;
                data.Get <bool> ("flash", ref flash);
                fadeType = (flash && FadeType.Stop != fadeType ? FadeType.Flash : fadeType);
            }
            
            if (data.Contains <DataObject> ("color") && (FadeType.Fade == fadeType || FadeType.Flash == fadeType || FadeType.Blink == fadeType))
            {
                fadeSettings = new SchematicFadeColorSettings ();
                fadeSettings.SetData (data.GetFile ("color"));
            }
        }
        
        public override void Execute (Schematic schematic)
        {
            // Restarts the walk for this run, so state from an earlier run is not reused.
            index = 0;
            list = usedObject.GetObjects (schematic);
            // With no objects, nothing is changed and the node finishes at once, without playing
            // audio or waiting.
            if (list.Count > 0)
            {
                if (type == ColorChangeType.Renderer)
                {
                    tmpProperty = (setProp? prop.GetValue (schematic) : "_Color");
                }
                // Resolved once, so every object in this run uses the same delay.
                tmpTimeBetween = timeBetweenValue.GetValue (schematic);
                Continue (schematic);
                // Called after the first Continue, so the remaining objects keep going on their
                // own. Continue will not call NodeFinished a second time when waitBetween is off.
                if (!waitBetween)
                {
                    schematic.NodeFinished (next);
                }
            }
            else
            {
                list = null;
                schematic.NodeFinished (next);
            }
        }

        /// <summary>
        /// Handles list[index], then advances. Its result is the changed flag, which decides both
        /// whether audio plays and whether the delay is applied.
        /// </summary>
        public override void Continue (Schematic schematic)
        {
            bool changed = false;
            
            // Null entries change nothing. The flag stays false, so no sound plays and the next
            // object follows without delay.
            if (list [index] != null)
            {
                if (type == ColorChangeType.Renderer)
                {
                    if (ComponentHelper.IsSingleScope (scope))
                    {
                        // In single scope, a renderer and a flying text are each looked up. The
                        // object counts as changed if either one exists.
                        changed = UseRenderer (ComponentHelper.GetSingle <Renderer> (list [index], scope), schematic);
                        
                        if (UseDisplayText (ComponentHelper.GetSingle <MakinomBehaviours.FlyingText> (list [index], scope), schematic))
                        {
                            changed = true;
                        }
                    }
                    else
                    {
                        // In the multi-component scopes, every renderer and then every flying text
                        // is handled. A single match is enough to count the object as changed.
                        Renderer[] renderers = ComponentHelper.GetAll <Renderer> (list [index], scope);
                        if (renderers != null)
                        {
                            for (int i=0; i<renderers.Length; i++)
                            {
                                if (UseRenderer (renderers [i], schematic))
                                {
                                    changed = true;
                                }
                            }
                        }
                        
                        MakinomBehaviours.FlyingText[] texts = ComponentHelper.GetAll <MakinomBehaviours.FlyingText> (list [index], scope);
                        if (texts != null)
                        {
                            for (int i=0; i<texts.Length; i++)
                            {
                                if (UseDisplayText (texts [i], schematic))
                                {
                                    changed = true;
                                }
                            }
                        }
                    }
                }
                else if (ColorChangeType.Light == type)
                {
                    if (ComponentHelper.IsSingleScope (scope))
                    {
                        changed = UseLight (ComponentHelper.GetSingle <Light> (list [index], scope), schematic);
                    }
                    else
                    {
                        Light[] lights = ComponentHelper.GetAll <Light> (list [index], scope);
                        if (lights != null)
                        {
                            for (int i=0; i<lights.Length; i++)
                            {
                                if (UseLight (lights [i], schematic))
                                {
                                    changed = true;
                                }
                            }
                        }
                    }
                }
                else if (ColorChangeType.Field == type)
                {
                    if (ComponentHelper.IsSingleScope (scope))
                    {
                        // Components are found by the colour field's class name and not by a
                        // compile-time type.
                        changed = UseField (ComponentHelper.GetSingle (list [index], scope, colorField.className), schematic);
                    }
                    else
                    {
                        Component[] components = ComponentHelper.GetAll (list [index], scope, colorField.className);
                        if (components != null)
                        {
                            for (int i=0; i<components.Length; i++)
                            {
                                if (UseField (components [i], schematic))
                                {
                                    changed = true;
                                }
                            }
                        }
                    }
                }
                
                // Sound plays only for objects where at least one component was handled.
                if (changed && useAudio)
                {
                    AudioClip clip = null;
                    if (useSoundType)
                    {
                        // Only components on the object itself are searched, in order. The first
                        // one that returns a non-null clip for the sound type wins. If none does,
                        // no sound plays.
                        Behaviours.SoundAssignmentComponent[] assginments = list [index].GetComponents <Behaviours.SoundAssignmentComponent> ();
                        if (assginments != null)
                        {
                            for (int i=0; i<assginments.Length; i++)
                            {
                                clip = assginments [i].GetClip (soundTypeID);
                                if (clip != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        clip = audioClip.GetAudioClip (schematic);
                    }
                    if (clip != null)
                    {
                        audio.PlayAudio (list [index], clip, schematic);
                    }
                }
            }
            
            // If objects remain, the delay applies only after a changed object and only when the
            // delay is positive. With three changed objects and a delay of 0.5, the second starts
            // 0.5 seconds after the first and the third 0.5 seconds after that. Unchanged objects
            // hand over to the next one in the same call.
            index++;
            if (index < list.Count)
            {
                if (changed && tmpTimeBetween > 0)
                {
                    schematic.StartContinue (tmpTimeBetween, this);
                }
                else
                {
                    Continue (schematic);
                }
            }
            else
            {
                // Clears the run state before finishing, so the next Execute starts fresh.
                list = null;
                index = 0;
                // Finishes only here when waitBetween is on; otherwise Execute has already
                // finished the node.
                if (waitBetween)
                {
                    // The final wait uses the fade settings' time and only for fading types. None
                    // and Stop finish at once even when wait is on.
                    if (wait && (FadeType.Fade == fadeType || FadeType.Flash == fadeType || FadeType.Blink == fadeType))
                    {
                        schematic.StartTime (fadeSettings.time.GetValue (schematic), next);
                    }
                    else
                    {
                        schematic.NodeFinished (next);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns true whenever the renderer exists, even if none of its materials has the
        /// property. The caller uses this result as the changed flag.
        /// </summary>
        private bool UseRenderer (Renderer renderer, Schematic schematic)
        {
            if (renderer != null)
            {
                if (fadeType == FadeType.None)
                {
                    // A sprite with the default "_Color" colour property has its color field
                    // changed directly instead of its material.
                    if (renderer is SpriteRenderer && !isFloat && tmpProperty == "_Color")
                    {
                        ((SpriteRenderer) renderer).color = color;
                    }
                    else
                    {
                        Material[] mats;
                        if (shared)
                        {
                            mats = renderer.sharedMaterials;
                        }
                        else
                        {
                            // Unity's materials property gives this renderer its own instances.
                            // sharedMaterials edits the material assets that other renderers also
                            // use.
                            mats = renderer.materials;
                        }
                        for (int i=0; i<mats.Length; i++)
                        {
                            // Materials without the property are skipped and cause no error.
                            if (mats [i].HasProperty (tmpProperty))
                            {
                                if (isFloat)
                                {
                                    mats [i].SetFloat (tmpProperty, color.a);
                                }
                                else
                                {
                                    mats [i].SetColor (tmpProperty, color);
                                }
                            }
                        }
                    }
                }
                else if (FadeType.Stop == fadeType)
                {
                    if (renderer is SpriteRenderer && !isFloat && tmpProperty == "_Color")
                    {
                        SpriteRenderer rend = (SpriteRenderer) renderer;
                        // Stops the fade registered on the sprite's "color" field. resetColor
                        // decides whether the starting colour comes back.
                        Maki.Fade.RemoveColor (new MakinomReflection.FieldSource (rend, "color"), resetColor);
                    }
                    else
                    {
                        Material[] mats;
                        if (shared)
                        {
                            mats = renderer.sharedMaterials;
                        }
                        else
                        {
                            mats = renderer.materials;
                        }
                        for (int i=0; i<mats.Length; i++)
                        {
                            if (mats [i].HasProperty (tmpProperty))
                            {
                                Material mat = mats [i];
                                // Each material that has the property has its own fade removed,
                                // keyed by the material and the property name.
                                Maki.Fade.RemoveColor (new MakinomReflection.FieldSource (mat, tmpProperty), resetColor);
                            }
                        }
                    }
                }
                else
                {
                    // Fade, Flash and Blink are handed to the fade settings along with the shared
                    // choice, the property name and the float choice.
                    fadeSettings.StartFade (fadeType, renderer, shared, tmpProperty, isFloat, schematic);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Works like UseRenderer but for a flying text's Color. It returns true whenever the text
        /// exists.
        /// </summary>
        private bool UseDisplayText (MakinomBehaviours.FlyingText text, Schematic schematic)
        {
            if (text != null)
            {
                if (fadeType == FadeType.None)
                {
                    text.Color = color;
                }
                else if (FadeType.Stop == fadeType)
                {
                    Maki.Fade.RemoveColor (new MakinomReflection.FieldSource (text, "Color"), resetColor);
                }
                else
                {
                    fadeSettings.StartFade (fadeType, text, schematic);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Sets, stops or fades the light's color and returns true whenever the light exists.
        /// </summary>
        private bool UseLight (Light light, Schematic schematic)
        {
            if (light != null)
            {
                if (fadeType == FadeType.None)
                {
                    light.color = color;
                }
                else if (FadeType.Stop == fadeType)
                {
                    Maki.Fade.RemoveColor (new MakinomReflection.FieldSource (light, "color"), resetColor);
                }
                else
                {
                    fadeSettings.StartFade (fadeType, light, schematic);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Writes through colorField for None. It stops the fade keyed by the component and the
        /// field name for Stop, and otherwise starts a fade on the field. It returns true whenever
        /// the component exists.
        /// </summary>
        private bool UseField (Component component, Schematic schematic)
        {
            if (component != null)
            {
                if (fadeType == FadeType.None)
                {
                    colorField.SetColor (component, color);
                }
                else if (FadeType.Stop == fadeType)
                {
                    Maki.Fade.RemoveColor (new MakinomReflection.FieldSource (component, colorField.fieldName), resetColor);
                }
                else
                {
                    fadeSettings.StartFade (fadeType, component, colorField, schematic);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Gives a summary such as "&lt;object&gt;: Fade Renderer", made from the object selection,
        /// the fade type and the colour type.
        /// </summary>
        public override string GetNodeDetails ()
        {
            return usedObject + ": " + fadeType + " " + type;
        }
        
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
