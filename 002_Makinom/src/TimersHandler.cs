/*
 * Keeps one shared list of timers and advances them all by the game's delta time whenever Tick is
 * called, while Add and Remove manage membership. The single instance is created lazily on the
 * first Instance access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class TimersHandler
	{
		/// <summary>
		/// Instance checks for null, then takes this lock and checks again, so two threads cannot
		/// both build the handler.
		/// </summary>
		private static object instanceLock = new object();
		private static TimersHandler instance;
		private List<Timer> timers = new List<Timer>();

		private TimersHandler()
		{
			// check instance
			if (null != instance)
			{
				// A second construction only logs an error and leaves the existing instance and
				// its timers in place.
				Debug.LogError("You can't create two instances of TimerHandler!");
			}
			else
			{
				// set instance
				instance = this;
				Clear();
			}
		}

		public static TimersHandler Instance
		{
			get
			{
				// on null, get lock
				if (null == instance)
				{
					lock (instanceLock)
					{
						// we need to check it again
						if (null == instance)
						{
							// create
							new TimersHandler();
						}
					}
				}

				// return instance
				return instance;
			}
		}

		public void Clear()
		{
			// check timers
			if (null != timers && timers.Count > 0)
			{
				// clear timers
				timers.Clear();
			}
		}

		/// <summary>
		/// The Contains check keeps duplicates out, so a timer added twice is still ticked once per
		/// Tick.
		/// </summary>
		public void Add(Timer timer)
		{
			// add timer
			if (!timers.Contains(timer))
			{
				timers.Add(timer);
			}
		}

		public void Remove(Timer timer)
		{
			// remove timer
			if (timers.Contains(timer))
			{
				timers.Remove(timer);
			}
		}

		public void Tick()
		{
			// tick existing timers
			if (timers.Count > 0)
			{
				// Delta time is read once, so every timer advances by the same amount within one
				// Tick.
				float deltaTime = Maki.Game.DeltaTime;
				// Backwards, so a timer that ends and removes itself doesn't skip the next one.
				for (int i = timers.Count - 1; i >= 0; i--)
				{
					timers[i].Tick(deltaTime);
				}
			}
		}
	}
}
