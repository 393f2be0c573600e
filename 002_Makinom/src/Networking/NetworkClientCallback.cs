/*
 * Keeps four separate tables of pending callbacks, one per payload kind: none, GameObject, int and
 * string. Each Register method hands out the next ID from its own counter, and the matching Use
 * method runs that callback once and removes it, so an ID is a one-shot handle. Clear fires every
 * pending callback with a placeholder value before emptying the tables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Networking
{
	public class NetworkClientCallback
	{
		private Dictionary<int, NotifyChanged> generalCallback = new Dictionary<int, NotifyChanged>();
		/// <summary>
		/// Last ID handed out for generalCallback; it is reset to -1 once the table empties, so IDs
		/// start again at 0.
		/// </summary>
		private int highestCallback = -1;
		private Dictionary<int, NotifyGameObject> gameObjectCallback = new Dictionary<int, NotifyGameObject>();
		private int highestGameObject = -1;
		private Dictionary<int, NotifyInt> intCallback = new Dictionary<int, NotifyInt>();
		private int highestInt = -1;
		private Dictionary<int, NotifyString> stringCallback = new Dictionary<int, NotifyString>();
		private int highestString = -1;

		public NetworkClientCallback()
		{
		}

		/// <summary>
		/// Pending callers are notified rather than dropped: GameObject callbacks get null, int
		/// callbacks -1 and string callbacks an empty string.
		/// </summary>
		public void Clear()
		{
			foreach (var notify in generalCallback)
				notify.Value();
			generalCallback.Clear();
			highestCallback = -1;

			foreach (var notify in gameObjectCallback)
				notify.Value(null);
			gameObjectCallback.Clear();
			highestGameObject = -1;

			foreach (var notify in intCallback)
				notify.Value(-1);
			intCallback.Clear();
			highestInt = -1;

			foreach (var notify in stringCallback)
				notify.Value("");
			stringCallback.Clear();
			highestString = -1;
		}

		/// <summary>
		/// Example: with nothing pending the counter goes from -1 to 0 and 0 is returned; a second
		/// call before any Use returns 1.
		/// </summary>
		public int Register(NotifyChanged notify)
		{
			highestCallback++;
			generalCallback.Add(highestCallback, notify);
			return highestCallback;
		}

		/// <summary>
		/// Unknown or already used IDs are ignored.
		/// </summary>
		public void Use(int callbackID)
		{
			NotifyChanged notify;

			if (generalCallback.TryGetValue(callbackID, out notify))
			{
				notify();
				generalCallback.Remove(callbackID);
				if (generalCallback.Count == 0)
					highestCallback = -1;
			}
		}

		public int RegisterGameObject(NotifyGameObject notify)
		{
			highestGameObject++;
			gameObjectCallback.Add(highestGameObject, notify);
			return highestGameObject;
		}

		public void UseGameObject(int callbackID, GameObject gameObject)
		{
			NotifyGameObject notify;

			if (gameObjectCallback.TryGetValue(callbackID, out notify))
			{
				notify(gameObject);
				gameObjectCallback.Remove(callbackID);
				if (gameObjectCallback.Count == 0)
					highestGameObject = -1;
			}
		}

		public int RegisterInt(NotifyInt notify)
		{
			highestInt++;
			intCallback.Add(highestInt, notify);
			return highestInt;
		}

		/// <summary>
		/// Takes the value before the ID, unlike UseGameObject, which takes the ID first.
		/// </summary>
		public void UseInt(int value, int callbackID)
		{
			NotifyInt notify;

			if (intCallback.TryGetValue(callbackID, out notify))
			{
				notify(value);
				intCallback.Remove(callbackID);
				if (intCallback.Count == 0)
					highestInt = -1;
			}
		}

		public int RegisterString(NotifyString notify)
		{
			highestString++;
			stringCallback.Add(highestString, notify);
			return highestString;
		}

		public void UseString(string value, int callbackID)
		{
			NotifyString notify;

			if (stringCallback.TryGetValue(callbackID, out notify))
			{
				notify(value);
				stringCallback.Remove(callbackID);
				if (stringCallback.Count == 0)
					highestString = -1;
			}
		}
	}
}
