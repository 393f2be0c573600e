/*
 * Keeps notification boxes in a list where only the first box is faded in and the rest wait their
 * turn. Adding a box either queues it or replaces the whole list, and removing one fades in the
 * new front box. Pausing hides every listed box.
 */
using System.Collections.Generic;

namespace Makinom
{
	public class NotificationHandler
	{
		private List<GUIBox> notification = new List<GUIBox>();
		private int paused = 0;

		/// <summary>
		/// Pausing counts: setting true twice needs two false sets before it unpauses, and the
		/// count never drops below zero.
		/// </summary>
		public bool	Paused	{ get { return paused > 0 || Maki.GUI.NotificationsPaused; } set { if (value) paused++; else { paused--; if (paused < 0) paused=0; } UpdatePausedState(); } }
		public void	UpdatePausedState() { bool p = Paused; for (int i=0; i<notification.Count; i++) notification[i].hidden = p; }

		public void AddNotification(GUIBox box, bool doQueue)
		{
			if (box == null)
			{
				RemoveNotification(null);
				return;
			}

			box.NotificationHandler = this;
			box.hidden = Paused;

			if (notification.Count > 0)
			{
				if (doQueue)	notification.Add(box);
				else
				{
					if (GUIBox.IsActive(notification[0]))	notification[0].InitOut();
					notification.Clear();
					notification.Add(box);
					box.InitIn();
				}
			}
			else
			{
				notification.Add(box);
				box.InitIn();
			}
		}

		public void RemoveNotification(GUIBox box)
		{
			if (notification.Count > 0 && (box == null || notification.Contains(box)))
			{
				if (box == null)	notification.RemoveAt(0);
				else				notification.Remove(box);
				if (notification.Count > 0)	notification[0].InitIn();
			}
		}
	}
}
