/*
 * Resolves which scene game objects a schematic step works on. GetObjects fills a pooled list from
 * one of four sources, picked by type: the call's user, the call's target, a fixed or searched
 * game object, or the player. The find setting and the fixed game object are alternatives chosen
 * by isFindObject, which only matters for the GameObject type.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics
{
	/// <summary>The timeline object defines a game object in the scene that can be accessed inside schematics at a certain time.
	/// </summary>
	[System.Serializable]
	public class TimelineObject : BaseData
	{
		[EditorLayout("isFindObject", true, autoInit = true)]
		public FindObjectSetting findObject;

		[EditorHelp("Game Object", "Select the game object that will be used.\nThe game object must already be spawned in the scene.", "")]
		[EditorInfo(allowSceneObjects = true)]
		[EditorLayout(elseCheckGroup = true, endCheckGroup = true, endGroups = 2, setDefault = true, defaultValue = null)]
		public GameObject gameObject = null;

		[EditorHelp("Object Type", "Select which game object will be used:\n- Machine Object: The game object of the machine component.\n- Starting Object: The game object that started the machine.\n- Game Object: A selected game object in the scene.\n- Player: The player's game object.", "")]
		public TimelineObjectType type = TimelineObjectType.GameObject;

		[EditorHelp("Find Object", "Search for a game object in the scene.", "")]
		[EditorLayout("type", TimelineObjectType.GameObject)]
		public bool isFindObject = false;

		// - public methods ----------------------------

		public List<GameObject> GetObjects(DataCall call)
		{
			// The list comes from a shared pool. It is returned empty when the chosen source is
			// null. Only the search can add more than one object.
			var list = Maki.Pooling.GameObjectLists.Get();
			if (TimelineObjectType.MachineObject == type)
			{
				if (null != call.user)
					list.Add(call.user);
			}
			else if (TimelineObjectType.StartingObject == type)
			{
				if (null != call.target)
					list.Add(call.target);
			}
			else if (TimelineObjectType.GameObject == type)
			{
				if (isFindObject)
				{
					// The search is centred on the user's position, or on the world origin when
					// the call has no user.
					findObject.Find(null != call.user ? call.user.transform.position : Vector3.zero, call, list);
				}
				else if (null != gameObject)
					list.Add(gameObject);
			}
			else if (TimelineObjectType.Player == type)
			{
				if (null != Maki.Game.Player.GameObject)
					list.Add(Maki.Game.Player.GameObject);
			}
			return list;
		}
	}
}
