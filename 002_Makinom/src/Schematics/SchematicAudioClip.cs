/*
 * Hands out audio clips from a list, one per call, in forward, reverse or random order. GetClip
 * keeps its position in currentIndex between calls, so successive calls cycle through the list and
 * wrap at either end.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>An audio clip that the schematic uses to play sounds.
	/// </summary>
	public class SchematicAudioClip : BaseData
	{
		/// <summary>
		/// -1 means not yet positioned; the first GetClip call sets the start index from useOrder.
		/// </summary>
		private int currentIndex = -1;

		[EditorHelp("Name", "The name of this audio clip.\nWill only be displayed in the editor.", "")]
		[EditorInfo(expandWidth = true)]
		public string name = "";

		[EditorHelp("Use Order", "Select the order in which the audio clips will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects an audio clip.", "")]
		public ResourceOrderType useOrder = ResourceOrderType.InSequence;

		[EditorArray(true, "Add Audio Clip", "Adds an audio clip.", "", "Remove", "Removes this audio clip.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
		public SchematicAudioClipSingle[] clip = new SchematicAudioClipSingle[] {
			new SchematicAudioClipSingle()
		};

		// - public methods ----------------------------

		public SchematicAudioClip()
		{

		}

		/// <summary>Overwrite all audio clip assets with the given array.
		/// </summary>
		/// <param name="c">An array of audio clip assets that will be used to overwrite all clip assets.</param>
		public void SetClip(AudioClip[] c)
		{
			// Replaces the whole list and resets currentIndex.
			currentIndex = -1;
			clip = new SchematicAudioClipSingle[c.Length];
			for (int i = 0; i < c.Length; i++)
			{
				clip[i] = new SchematicAudioClipSingle();
				clip[i].Clip = c[i];
			}
		}

		/// <summary>Returns an audio clip from the list of audio clips in this resource.
		/// The order in which the audio clips are returned depends on the setup type.
		/// </summary>
		/// <returns>The next audio clip or null.</returns>
		public AudioClip GetClip()
		{
			if (clip.Length != 0)
			{
				// init for in sequence and reversed
				if (-1 == currentIndex)
				{
					if (ResourceOrderType.InSequence == useOrder)
					{
						currentIndex = 0;
					}
					else if (ResourceOrderType.InReversedSequence == useOrder)
					{
						currentIndex = clip.Length - 1;
					}
				}

				if (ResourceOrderType.Random == useOrder)
				{
					// Random picks a fresh index on every call and never advances it.
					currentIndex = UnityWrapper.Range(0, clip.Length);
				}

				AudioClip ac = null;

				// A null entry, or an index outside the list, yields null, but the index still
				// advances, so the next call moves on.
				if (currentIndex >= 0 && currentIndex < clip.Length && null != clip[currentIndex].Clip)
				{
					ac = clip[currentIndex].Clip;
				}

				if (ResourceOrderType.InSequence == useOrder)
				{
					// Example with three clips: in sequence, calls return clips 0, 1, 2, then wrap
					// to 0. In reversed sequence they return 2, 1, 0, then wrap to 2.
					++currentIndex;
					if (!(currentIndex < clip.Length))
						currentIndex = 0;
				}
				else if (ResourceOrderType.InReversedSequence == useOrder)
				{
					--currentIndex;
					if (currentIndex < 0)
						currentIndex = clip.Length - 1;
				}

				return ac;
			}

			return null;
		}
	}
}
