/*
 * Tracks touch fingers through sets of start, held and ended positions plus move deltas, and
 * treats the left mouse button as finger ID -2 when there are no touches. Tick must run once per
 * frame before any query, because it clears the per-frame sets and rebuilds them from Unity input.
 * Consumers claim starting fingers with Use or GetStarted, which moves them into the held set. A
 * finger not claimed in its start frame is dropped, because later phases are read only for held
 * fingers. A finger ID of -1 means no finger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class TouchControl
	{
		#region Variables

		/// <summary>
		/// start, end and delta hold only the current frame's entries, while hold persists across
		/// frames until its finger ends.
		/// </summary>
		private Dictionary<int, Vector2> start = new Dictionary<int, Vector2>();
		private Dictionary<int, Vector2> hold = new Dictionary<int, Vector2>();
		private Dictionary<int, Vector2> end = new Dictionary<int, Vector2>();
		private Dictionary<int, Vector2> delta = new Dictionary<int, Vector2>();

		/// <summary>
		/// Lists the fingers claimed this frame; they block GetStartWithin and CanStart and are
		/// promoted to hold on the next Tick.
		/// </summary>
		private List<int> used = new List<int>();

		#endregion
		#region Functions

		public void Clear()
		{
			start.Clear();
			hold.Clear();
			end.Clear();
			delta.Clear();
			used.Clear();
		}

		/// <summary>
		/// Returns the first unclaimed starting finger whose position, converted through the layer,
		/// lies inside bounds, or -1 if there is none.
		/// </summary>
		public int GetStartWithin(Rect bounds, GUILayerSetting layer)
		{
			foreach (KeyValuePair<int, Vector2> pair in start)
			{
				if (!used.Contains(pair.Key) && GUIHelper.InGUIRect(layer.GetScreenPosition(pair.Value), bounds))
				{
					return pair.Key;
				}
			}

			return -1;
		}

		/// <summary>
		/// True only when exactly count fingers started this frame and none has been claimed, e.g.
		/// count 2 with two new touches.
		/// </summary>
		public bool CanStart(int count)
		{
			return start.Count == count && used.Count == 0;
		}

		/// <summary>
		/// Fills list with every finger started this frame, creating the list if it is null, and
		/// marks those fingers as held; with useFingers the start set is emptied, so other callers
		/// no longer see these fingers as starting.
		/// </summary>
		public void GetStarted(bool useFingers, ref List<int> list)
		{
			if (null == list)
			{
				list = new List<int>();
			}
			else if (list.Count > 0)
			{
				list.Clear();
			}

			foreach (KeyValuePair<int, Vector2> pair in start)
			{
				list.Add(pair.Key);

				if (!hold.ContainsKey(pair.Key))
				{
					hold.Add(pair.Key, pair.Value);
				}
			}

			if (useFingers)
			{
				start.Clear();
			}
		}

		public void Use(int fingerID)
		{
			if (!used.Contains(fingerID))
			{
				used.Add(fingerID);
			}
		}

		public Vector2 GetPosition(int fingerID)
		{
			Vector2 v;

			if (start.TryGetValue(fingerID, out v))
			{
				return v;
			}
			else if (hold.TryGetValue(fingerID, out v))
			{
				return v;
			}
			else if (end.TryGetValue(fingerID, out v))
			{
				return v;
			}

			// An unknown finger yields positive infinity on both axes.
			return new Vector2(float.PositiveInfinity, float.PositiveInfinity);
		}

		public Vector2 GetDelta(int fingerID)
		{
			Vector2 v;

			if (delta.TryGetValue(fingerID, out v))
			{
				return v;
			}

			return Vector2.zero;
		}

		/// <summary>
		/// Averages the deltas of only those listed fingers that moved this frame, e.g. (2,0) and
		/// (4,2) give (3,1); if none moved it returns zero.
		/// </summary>
		public Vector2 GetDelta(List<int> fingerID)
		{
			Vector2 v = Vector2.zero;
			int count = 0;

			for (int i = 0; i < fingerID.Count; i++)
			{
				if (delta.ContainsKey(fingerID[i]))
				{
					v += delta[fingerID[i]];

					count++;
				}
			}

			if (count > 0)
			{
				v /= count;
			}

			return v;
		}

		public bool HasFingerID(int fingerID)
		{
			return (start.ContainsKey(fingerID) || hold.ContainsKey(fingerID) || end.ContainsKey(fingerID));
		}

		public bool IsPhase(int fingerID, InputHandling ih)
		{
			if (fingerID != -1)
			{
				return (
					(InputHandling.Down == ih && start.ContainsKey(fingerID)) ||
					(InputHandling.Hold == ih && hold.ContainsKey(fingerID)) ||
					(InputHandling.Up == ih && end.ContainsKey(fingerID)) ||
					(InputHandling.Any == ih && (start.ContainsKey(fingerID) || hold.ContainsKey(fingerID) || end.ContainsKey(fingerID)))
					);
			}

			return false;
		}

		public bool IsPhase(List<int> fingerID, InputHandling ih)
		{
			for (int i = 0; i < fingerID.Count; i++)
			{
				if (-1 != fingerID[i] && (
					(InputHandling.Down == ih && start.ContainsKey(fingerID[i])) ||
					(InputHandling.Hold == ih && hold.ContainsKey(fingerID[i])) ||
					(InputHandling.Up == ih && end.ContainsKey(fingerID[i]))) ||
					(InputHandling.Any == ih && (start.ContainsKey(fingerID[i]) || hold.ContainsKey(fingerID[i]) || end.ContainsKey(fingerID[i])))
					)
				{
					return true;
				}
			}

			return false;
		}

		public void Tick()
		{
			Vector2 v;

			// Claimed starts become held before start is cleared, so they keep being tracked.
			foreach (int id in used)
			{
				if (start.TryGetValue(id, out v))
				{
					if (!hold.ContainsKey(id))
					{
						hold.Add(id, v);
					}
				}
			}

			used.Clear();

			start.Clear();
			end.Clear();
			delta.Clear();

			if (Input.touches.Length > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					Touch t = Input.GetTouch(i);

					if (hold.ContainsKey(t.fingerId))
					{
						if (TouchPhase.Moved == t.phase)
						{
							hold[t.fingerId] = t.position;
							delta.Add(t.fingerId, t.deltaPosition);
						}
						else if (TouchPhase.Ended == t.phase || TouchPhase.Canceled == t.phase)
						{
							if (hold.ContainsKey(t.fingerId))
							{
								hold.Remove(t.fingerId);
							}

							end.Add(t.fingerId, t.position);
						}
					}
					else if (TouchPhase.Began == t.phase)
					{
						start.Add(t.fingerId, t.position);
					}
				}
			}
			else
			{
				if (hold.ContainsKey(-2))
				{
					if (Input.GetMouseButton(0))
					{
						v = Input.mousePosition;
						if (v != hold[-2])
						{
							delta.Add(-2, v - hold[-2]);
						}
						hold[-2] = v;
					}
					else if (Input.GetMouseButtonUp(0))
					{
						if (hold.ContainsKey(-2))
						{
							hold.Remove(-2);
						}

						end.Add(-2, Input.mousePosition);
					}
				}
				else if (Input.GetMouseButtonDown(0))
				{
					start.Add(-2, Input.mousePosition);
				}
			}
		}

		#endregion
	}
}
