/*
 * Keeps one shared FadeHandler that drives running float and color fades, each keyed by the
 * FieldSource it writes to. Adding a fader replaces any earlier one for the same source, so a
 * source has at most one fade of each kind. Tick, meant to run once per frame, advances every
 * fader while the game is unpaused and drops those that finish or whose source is no longer alive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Makinom.Reflection;

namespace Makinom
{
    public class FadeHandler
    {
        private static FadeHandler instance;
        private static readonly object instanceLock = new object();

        private Dictionary<FieldSource, FadeFloat> floatFading = new Dictionary<FieldSource, FadeFloat>();
        /// <summary>
        /// Scratch list for Tick, because entries cannot be removed from floatFading while it is
        /// being enumerated.
        /// </summary>
        private List<FieldSource> removeFloat = new List<FieldSource>();

        private Dictionary<FieldSource, FadeColor> colorFading = new Dictionary<FieldSource, FadeColor>();
        /// <summary>
        /// Same role as removeFloat, for colorFading.
        /// </summary>
        private List<FieldSource> removeColor = new List<FieldSource>();

        /// <summary>
        /// A second construction logs an error and leaves the first instance in place.
        /// </summary>
        private FadeHandler()
        {
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of FadeHandler!");
                return;
            }

            instance = this;
            Clear();
        }

        public static FadeHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    // Double-checked lock: the outer test skips locking once an instance exists,
                    // and the inner one stops two threads that both saw null from each building
                    // one. The constructor assigns instance itself, so the result of new is
                    // discarded.
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            new FadeHandler();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Drops every fade without calling FadeColor.Reset, so values stay where their fade left
        /// them.
        /// </summary>
        public void Clear()
        {
            if(floatFading.Count > 0)
            {
                floatFading.Clear();
            }
            if(colorFading.Count > 0)
            {
                colorFading.Clear();
            }
        }

        public void AddFloat(FieldSource source, FadeFloat fader)
        {
            // The replaced fader is no longer ticked.
            if(floatFading.ContainsKey(source))
            {
                floatFading[source] = fader;
            }
            else
            {
                floatFading.Add(source, fader);
            }
        }

        public void RemoveFloat(FieldSource source)
        {
            if(floatFading.ContainsKey(source))
            {
                floatFading.Remove(source);
            }
        }

        public void AddColor(FieldSource source, FadeColor fader)
        {
            if(colorFading.ContainsKey(source))
            {
                colorFading[source] = fader;
            }
            else
            {
                colorFading.Add(source, fader);
            }
        }

        public void RemoveColor(FieldSource source, bool reset)
        {
            FadeColor fadeColor;
            if(colorFading.TryGetValue(source, out fadeColor))
            {
                // Only colors offer a reset on removal; RemoveFloat always just drops the fader.
                if(reset)
                {
                    fadeColor.Reset();
                }
                colorFading.Remove(source);
            }
        }

        public void Tick()
        {
            // While paused, nothing advances, so fades resume where they stopped.
            if (!Maki.Game.Paused)
            {
                if (floatFading.Count > 0)
                {
                    //tick the floats
                    foreach (KeyValuePair<FieldSource, FadeFloat> pair in floatFading)
                    {
                        // Because || short-circuits, a dead source is dropped without ticking its
                        // fader. A true result from Tick marks the fade as finished.
                        if (!pair.Key.IsAlive() || pair.Value.Tick())
                        {
                            removeFloat.Add(pair.Key);
                        }
                    }
                    //remove the floats that reach the end
                    for (int i = 0; i < removeFloat.Count; i++)
                    {
                        floatFading.Remove(removeFloat[i]);
                    }
                    removeFloat.Clear();
                }

                if (colorFading.Count > 0)
                {
                    //tick the colors
                    foreach (KeyValuePair<FieldSource, FadeColor> pair in colorFading)
                    {
                        if(!pair.Key.IsAlive() || pair.Value.Tick())
                        {
                            removeColor.Add(pair.Key);
                        }
                    }
                    //remove the colors that reach the end
                    for (int i = 0; i < removeColor.Count; i++)
                    {
                        colorFading.Remove(removeColor[i]);
                    }
                    removeColor.Clear();
                }
            }
        }
    }
}
