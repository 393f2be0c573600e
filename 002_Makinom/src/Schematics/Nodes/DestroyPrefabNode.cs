/*
 * Schematic node that destroys spawned instances of a prefab tracked by the schematic, locally or
 * over the network, with an optional delay. The delay is computed once and used by all three
 * paths. A networked client sends one destroy message per target, a networked server runs the
 * destroy message directly, and otherwise the schematic destroys the instances itself. Both
 * network paths then remove the schematic's references. Control moves to the next node at once or,
 * when delayed and waiting, after that same delay.
 */
using UnityEngine;
using Makinom.Schematics;
using Makinom.Networking;
using UnityEngine.Networking;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp ("Destroy Prefab", "Destroy prefabs.")]
	[NodeInfo ("Game Object/Prefab")]
	public class DestroyPrefabNode : BaseSchematicNode
	{
		[EditorHelp ("Network Destroy", "Destroy the game object on the server and all clients.\nThe game object must have a 'NetworkIdentity' component attached and must have been spawned by the server.")]
		public bool networkDestroy = false;
		[EditorHelp ("Prefab", "Select the prefab that will be destroyed.")]
		[EditorInfo (isTabPopup = true, tabPopupID = (int)DataType.Prefab)]
		public int id = 0;
		[EditorHelp ("Spawned Prefab ID", "The ID of the spawned prefab.\nEach prefab keeps track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nUse -1 for all spawned instances of the selected prefab.\nUse -2 for the last spawned instance of the selected prefab.")]
		[EditorLimit (-2, false)]
		public int id2 = -1;
		[EditorHelp ("Destroy After Time", "The prefab will be destroyed after a defined amount of time.\nIf disabled, the prefab is destroyed immediately.\nYou can use this setting to destroy prefabs after the schematic has ended.")]
		public bool destroyAfter = false;
		[EditorHelp ("Time (s)", "The time in seconds before the prefab is destroyed.")]
		[EditorLayout ("destroyAfter", true, autoInit = true)]
		public SchematicFloat timeValue;
		[EditorHelp ("Wait", "Wait until the prefab is destroyed before the next node is executed.")]
		[EditorLayout (endCheckGroup = true)]
		public bool wait = false;
		
		public DestroyPrefabNode ()
		{
		}
		
		public override void SetData (DataObject data)
		{
			base.SetData(data);
			
			//OLD
			if(data.Contains<float>("time"))
			{
				// Legacy data kept a plain float 'time'. It is wrapped into timeValue only when a
				// delay is enabled.
				if(destroyAfter)
				{
					float time = 0f;
					data.Get<float>("time", ref time);
					timeValue = new SchematicFloat(time);
				}
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			// Negative delays are clamped to 0, and -1 marks an immediate destroy when no delay is
			// set. Example: a value of -2.5 with destroyAfter becomes 0.
			float time = destroyAfter ? Mathf.Max (0f, timeValue.GetValue (schematic)) : -1f;
			
			// This is checked before the server branch, so the client path is taken whenever the
			// client can send.
			if(networkDestroy && Maki.Networking.CanClientSend)
			{
				// An index of 0 or more picks a single instance. -1 and -2 are handled below.
				if(id2 >= 0)
				{
					GameObject spawned = schematic.GetFirstSpawnedPrefab (id, id2);
					if(spawned != null)
					{
						Maki.Networking.Client.Send (NetMsgType.DestroyGameObject, new DestroyGameObjectNetMsg (spawned, time));
					}
				}
				else
				{
					// -1 sends one message for every tracked instance. Any other negative value,
					// such as -2, is resolved to a single instance by GetFirstSpawnedPrefab.
					if(id2 == -1)
					{
						List<GameObject> spawned = schematic.GetSpawnedPrefab (id, id2);
						if(spawned != null)
						{
							for(int i = 0; i < spawned.Count; i++)
							{
								Maki.Networking.Client.Send (NetMsgType.DestroyGameObject, new DestroyGameObjectNetMsg (spawned[i], time));
							}
						}
					}
					else
					{
						GameObject spawned = schematic.GetFirstSpawnedPrefab (id, id2);
						if(spawned != null)
						{
							Maki.Networking.Client.Send (NetMsgType.DestroyGameObject, new DestroyGameObjectNetMsg (spawned, time));
						}
					}
				}
				
				// References are removed only after the messages are built, because building them
				// needs the game objects those references lead to.
				schematic.RemovePrefab(id, id2);
			}
			else if(networkDestroy && NetworkServer.active)
			{
				// On the server, the message object destroys the instances itself without being
				// sent, either all of them for -1 or a single one otherwise.
				if(id2 == -1)
				{
					List<GameObject> spawned = schematic.GetSpawnedPrefab (id, id2);
					if(spawned != null)
					{
						for(int i = 0; i < spawned.Count; i++)
						{
							new DestroyGameObjectNetMsg (spawned[i], time).Destroy();
						}
					}
				}
				else
				{
					GameObject spawned = schematic.GetFirstSpawnedPrefab (id, id2);
					if(spawned != null)
					{
						new DestroyGameObjectNetMsg (spawned, time).Destroy();
					}
				}
				schematic.RemovePrefab(id, id2);
			}
			else
			{
				schematic.DestroyPrefab(id, id2, time);
			}

			// Waiting applies only with a delay. StartTime moves on to next after the clamped
			// time.
			if(destroyAfter && wait)
			{
				schematic.StartTime (time, next);
			}
			else
			{
				schematic.NodeFinished (next);
			}
		}

		//Details
		public override string GetNodeDetails ()
		{
			// Example: network, prefab 2, all, with a delay and wait gives 'Network Prefab 2: All
			// after ' followed by timeValue's text and 's (wait)'.
			return (networkDestroy ? "Network " : "") + "Prefab " + id + ": " + (id2 == -1 ? "All" : (id2 == -2 ? "Last" : id2.ToString ())) + (destroyAfter ? (" after " + timeValue + (wait ? "s (wait)" : "s")) : "");
		}

		public override Color EditorColor
		{
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
