/*
 * Schematic node that spawns a prefab at a position, at a spawn point or at target objects,
 * locally or over the network. It can then name the spawn, play audio on it and store it as
 * selected data or as the selected object. Execute picks the target and calls Spawn, and for all
 * targets it walks a stored list through Continue, optionally with a delay between steps. Local
 * spawns finish the node right away, while network spawns finish it from
 * SpawnNotificationCallback, which counts arrivals against the list size. The runtime fields carry
 * this state between these methods and are reset in Execute.
 */
using Makinom.Schematics;
using UnityEngine;
using System.Collections.Generic;
using Makinom.Networking;
using Makinom.Behaviours;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Spawn Prefab", "Spawns a prefab.")]
	[NodeInfo ("Game Object/Prefab")]
	public class SpawnPrefabNode : BaseSchematicNode
	{
		[EditorHelp ("Network Spawn", "Spawn the prefab on the server and all clients.\nWhen spawning in the network, the prefab must be registered and have a 'NetworkIdentity' component attached at its root.")]
		public bool networkSpawn = false;
		[EditorHelp ("Set Client Authority", "Assign client authority to the spawned prefab (i.e. the client that initiated spawning will get authority).\nIf the client has authority over the game object, the 'Has Authority' game object condition will be valid on this client.")]
		[EditorLayout ("networkSpawn", true, endCheckGroup = true)]
		public bool networkClientAuthority = false;
		[EditorHelp ("Prefab", "Select the prefab that will be spawned.\nEach prefab can optionally keep track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nYou can use spawned prefabs individually or all at once in other nodes.")]
		[EditorInfo (isTabPopup = true, tabPopupID = (int)DataType.Prefab)]
		public int id = 0;
		[EditorHelp ("Keep Reference", "The prefab will keep track of the spawned instance.\nThe spawned instance can be used in later nodes using it's 'Spawned Prefab ID', the first spawned instance will have ID 0, the second ID 1, etc.")]
		public bool keepReference = true;
		[EditorHelp ("Target Type", "Select the target used to spawn the prefab:\n- Object: A game object (e.g. an actor) is used.\n- Spawn Point: A spawn point is used.\n.- Position: A defined position is used.")]
		public SpawnTarget targetType = SpawnTarget.Object;
		[EditorHelp ("Spawn Point ID", "The ID of the spawn point the prefab will be spawned at.\nThere must be a game object with a 'Spawn Point' component with the defined ID in the scene when the schematic is executed.")]
		[EditorLayout ("targetType", SpawnTarget.SpawnPoint, endCheckGroup = true)]
		public int spawnID = 0;
		[EditorInfo (separator = true, titleLabel = "Position")]
		[EditorLayout ("targetType", SpawnTarget.Position, endCheckGroup = true, autoInit = true)]
		public SchematicVector3 position;
		[EditorInfo (separator = true, titleLabel = "Target Object", label = "When using all spawned instances of a prefab (ID: -1), a prefab will be spawned at every instance of the selected prefab.")]
		[EditorLayout ("targetType", SpawnTarget.Object)]
		public SchematicObjectSelection useObject = new SchematicObjectSelection ();
		[EditorHelp ("Spawn At", "Select on which available target object the prefab will be spawned:\n- First: At the first available object (i.e. spawned one time).\n- All: At all available objects (i.e. spawned multiple times).\n- Center: At the center of all available objects (i.e. spawned one time).\n- Random: At a randomly selected available object (i.e. spawned one time).")]
		public SpawnAtType objectType = SpawnAtType.First;
		[EditorHelp ("Time Between (s)", "The time in seconds between spawning two prefabs.\nOnly used if greater than 0 and more than one prefab will be spawned.")]
		[EditorLayout ("objectType", SpawnAtType.All)]
		public SchematicFloat timeBetweenValue = new SchematicFloat ();
		[EditorHelp ("Wait Between", "Wait for all prefabs to spawn before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		[EditorLayout (endCheckGroup = true)]
		public bool waitBetween = true;
		[EditorHelp("Set Scale", "Set the scale when placing the object.")]
		[EditorLayout("objectType", SpawnAtType.Center)]
		public bool setScale = false;
		[EditorHelp("Scale", "The scale the object will be set to.")]
		[EditorLayout("setScale", true, endCheckGroup = true)]
		public Vector3 scale = Vector3.one;
		
		/// <summary>
		/// Placement used for object targets. GetMountTo or GetPlace is chosen by mount, and its
		/// own scale settings are used instead of the node-level scale fields.
		/// </summary>
		[EditorLayout (elseCheckGroup = true, autoInit = true)]
		public MountSettings place = new MountSettings ();
		[EditorHelp("Mount", "The prefab will be mounted on the object it spawns at.\nIf disabled, the prefab will only be set to the object's position.")]
		[EditorLayout(endCheckGroup = true, endGroups = 2, setDefault = true, defaultValue = false)]
		public bool mount = false;
	
		[EditorHelp ("Set Name", "Set the name of the spawned prefab.")]
		[EditorInfo (separator = true)]
		public bool setName = false;
		[EditorHelp("Name", "The name used for the spawned prefab.")]
		[EditorLayout("setName", true, endCheckGroup = true, autoInit = true)]
		public SchematicString name;
		
		[EditorHelp ("Play Audio", "Play an audio clip when spawning the prefab.\nThe clip will be played on the prefab.")]
		[EditorInfo ("Audio Settings", "Optionally play an audio clip on the prefab when spawning it.")]
		public bool useAudio = false;
		[EditorHelp ("Use Sound Type", "The assigned audio clip of a selected sound type will be used.\nIf the object doesn't have a 'Sound Assignment' component, no audio clip will be played and the next node will be executed immediately.")]
		[EditorLayout ("useAudio", true)]
		public bool useSoundType = false;
		[EditorHelp ("Sound Type", "Select the sound type that will be played.")]
		[EditorInfo ((DataType)DataType.GameObjectSound)]
		[EditorLayout ("useSoundType", true)]
		public int soundTypeID = 0;
		[EditorHelp ("Audio Clip", "Select the audio clip that will be played.")]
		[EditorLayout (elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
		public SchematicAudioClipSelection audioClip;
		[EditorInfo (separator = true, endFoldout = true)]
		[EditorLayout (endCheckGroup = true, autoInit = true)]
		public PlayAudioSettings audio;

		[EditorHelp ("Use Spawned Object", "Define what the spawned game object will be used for:\n- None: Nothing.\n- Selected Data: The game object will be used to change selected data.\n- Selected Object: The game object will be the new selected object.")]
		[EditorInfo ("Use Spawned Object", "Optionally use the spawned prefab's game object and store it in selected data or set it as selected object.")]
		public UsedObjectChange useObjectChange = UsedObjectChange.None;
		[EditorInfo (endFoldout = true)]
		[EditorLayout ("useObjectChange", UsedObjectChange.SelectedData, endCheckGroup = true, autoInit = true)]
		public SchematicSelectedDataChange dataChange;

		//Runtime
		private List<GameObject> list;
		/// <summary>
		/// Position in the stored list during the all-targets walk, advanced by Continue.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Number of network spawn notifications received in this run, compared with list.Count to
		/// detect the end.
		/// </summary>
		private int spawnedCount = 0;
		/// <summary>
		/// Schematic of the current run, kept so network callbacks can reach it. It is cleared once
		/// the run completes.
		/// </summary>
		private Schematic schematic;
		/// <summary>
		/// Passed to the selected data change, where it is true only for the first spawned object
		/// of a run.
		/// </summary>
		private bool first = true;
		/// <summary>
		/// Delay between spawns for all targets, read once per run so every step uses the same
		/// value.
		/// </summary>
		private float tmpTimeBetween = 0f;

		public override void SetData (DataObject data)
		{
			base.SetData (data);

		//OLD
		if(data.Contains<float>("timeBetween"))
		{
			// Legacy float 'timeBetween' is wrapped into timeBetweenValue.
			float timeBetween = 0f;
			data.Get<float>("timeBetween", ref timeBetween);
			timeBetweenValue = new SchematicFloat(timeBetween);
		}
		
		//OLD
		if(data.Contains<int>("objectChange"))
		{
			// Legacy 'objectChange' is remapped. An old SelectedData value becomes SelectedObject.
			// Any other non-None value becomes SelectedData, with origin 0 for an old
			// SelectedObject value and 1 otherwise, and the key and change type are read from the
			// old fields.
			data.Get<UsedObjectChange>("objectChange", ref useObjectChange);
			if(useObjectChange != UsedObjectChange.None)
			{
				if(useObjectChange == UsedObjectChange.SelectedData)
				{
					useObjectChange = UsedObjectChange.SelectedObject;
				}
				else
				{
					dataChange = new SchematicSelectedDataChange();
					dataChange.selectedData.origin = (SelectedDataOrigin)(useObjectChange == UsedObjectChange.SelectedObject ? 0 : 1);
					useObjectChange = UsedObjectChange.SelectedData;
					dataChange.selectedData.key.SetData(data.GetFile("objectKey"));
					data.Get<ListChangeType>("changeType", ref dataChange.changeType);
				}
			}
		}
		}

		public override void Execute (Schematic schematic)
		{
			// Run state is reset before any spawn, because network callbacks that may arrive
			// during or after this call read it.
			this.schematic = schematic;
			spawnedCount = 0;
			first = true;

			if(SpawnTarget.Position == targetType) 
			{
				// Position spawns use no rotation, no scale change and no parent.
				Spawn(schematic, position.GetValue(schematic), Vector3.zero, false, Vector3.one, null);
				// For network spawns, SpawnNotificationCallback finishes the node instead.
				if(!networkSpawn)
				{
					schematic.NodeFinished(next);
				}
			}
			else if(SpawnTarget.SpawnPoint == targetType)
			{
				SpawnPoint point = SpawnPoint.GetSpawnPoint(spawnID);
				if(point != null)
				{
					Vector3 pos = Vector3.zero;
					Vector3 rot = Vector3.zero;
					Vector3 sc = Vector3.one;
					point.GetVector3s(ref pos, ref rot, ref sc);
					Spawn (schematic, pos, rot, true, sc, null);
				}

				// A missing spawn point spawns nothing, so no callback will come, and the node
				// finishes here even for network spawns.
				if(!networkSpawn || point == null)
				{
					schematic.NodeFinished(next);
				}
			}
			else if(objectType == SpawnAtType.First)
			{
				List<GameObject> list = useObject.GetObjects(schematic);
				bool spawned = false;
				// Only the first non-null object gets a spawn. If none exists, nothing spawns and
				// the node finishes below.
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						spawned = true;
						SpawnAtObject(list[i], schematic);
						break;
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);

				if(!networkSpawn || !spawned)
				{
					schematic.NodeFinished(next);
				}
			}
			else if(SpawnAtType.All == objectType)
			{
				// A list left from an earlier run is handed back to the pool before it is
				// replaced.
				if(this.list != null) 
				{
					Maki.Pooling.GameObjectLists.Add(this.list);
				}
				this.list = useObject.GetObjects(schematic);
				index = 0;
				// Example: three objects with a 0.5 s delay spawn at once, then after 0.5 s, then
				// after 1 s through StartContinue. Without waitBetween, next starts after the
				// first spawn while the rest continue.
				if(list.Count > 0)
				{
					tmpTimeBetween = timeBetweenValue.GetValue(schematic);
					Continue (schematic);
					if(!waitBetween)
					{
						schematic.NodeFinished(next);
					}
				}
				else
				{
					// An empty selection is handed back and cleared at once, and the node
					// finishes.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					schematic.NodeFinished(next);
				}
			}
			else if(SpawnAtType.Center == objectType)
			{
				Vector3 pos = Vector3.zero;
				Vector3 rot = Vector3.zero;
				List<GameObject> list = useObject.GetObjects(schematic);
				// Center mode spawns once, at a position and rotation computed from all the
				// objects. It uses the node-level scale setting rather than the placement's.
				TransformHelper.GetCenterPosRot(list, ref pos, ref rot);
				Maki.Pooling.GameObjectLists.Add(list);
				Spawn(schematic, pos, rot, setScale, scale, null);
				if(!networkSpawn)
				{
					schematic.NodeFinished(next);
				}
			}
			else if(SpawnAtType.Random == objectType)
			{
				List<GameObject> list = useObject.GetObjects(schematic);
				// The index check covers an empty list, where nothing is spawned and the node
				// finishes.
				int index = UnityWrapper.Range(0, list.Count);
				bool spawned = false;
				if(index < list.Count && list[index] != null)
				{
					spawned = true;
					SpawnAtObject (list[index], schematic);
				}
				Maki.Pooling.GameObjectLists.Add(list);
				if(!networkSpawn || !spawned)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished (next);
			}
		}
		
		public override void Continue (Schematic schematic)
		{
			// Null entries spawn nothing. For network spawns they still count as a notification,
			// so spawnedCount can reach list.Count.
			if(list[index] != null)
			{
				SpawnAtObject(list[index], schematic);
			}
			else if(networkSpawn)
			{
				SpawnNotificationCallback(null);
			}
		
			// Each step handles one entry. With no delay, the remaining entries are handled by
			// recursion within the same call.
			index++;
			if(list != null && index < list.Count)
			{
				if(tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else if(!networkSpawn)
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				if(waitBetween)
				{
					schematic.NodeFinished (next);
				}
			}
		}
		
		private void SpawnAtObject(GameObject gameObject, Schematic schematic)
		{
			Vector3 pos = Vector3.zero;
			Vector3 rot = Vector3.zero;
			// Both branches only compute pos and rot here. The actual parenting happens in Spawn.
			if(mount)
			{
				place.GetMountTo(gameObject.transform, ref pos, ref rot);
			}
			else
			{
				place.GetPlace(gameObject.transform, ref pos, ref rot);
			}
			// Object targets use the placement's scale and pass the target as parent.
			Spawn(schematic, pos, rot, place.setScale, place.setScale ? place.scale : Vector3.one, gameObject);
		}
		
		private void Spawn(Schematic schematic, Vector3 pos, Vector3 rot, bool setScale, Vector3 sc, GameObject parent)
		{
			// Networked spawns only build and send a message here. Selection and audio follow in
			// SpawnNotificationCallback once the object is known.
			if(networkSpawn && Maki.Networking.CanSend)
			{
				GameObject prefab = schematic.GetPrefab (id);
				if(prefab != null)
				{
					// Network mounting needs a parent. The message carries the parent and the
					// child name for attaching.
					if(mount && parent != null)
					{
						SpawnAndMountPrefabNetMsg msg = new SpawnAndMountPrefabNetMsg ();
						msg.Init(prefab, pos, rot, setScale, sc, networkClientAuthority);
						msg.parent = parent;
						msg.childName = place.childName;
						// A client registers a callback ID and waits for the answer, while a
						// server spawns directly and reports the result at once.
						if(Maki.Networking.CanClientSend)
						{
							msg.spawnCallbackID = Maki.Networking.ClientCallback.RegisterGameObject(SpawnNotificationCallback);
							Maki.Networking.Client.Send (NetMsgType.SpawnAndMountPrefab, msg);
						}
						else if(NetworkServer.active)
						{
							SpawnNotificationCallback(msg.Spawn (null));
						}
					}
					else
					{
						SpawnPrefabNetMsg msg = new SpawnPrefabNetMsg ();
						msg.Init(prefab, pos, rot, setScale, sc, networkClientAuthority);
						if(Maki.Networking.CanClientSend)
						{
							msg.spawnCallbackID = Maki.Networking.ClientCallback.RegisterGameObject(SpawnNotificationCallback);
							Maki.Networking.Client.Send (NetMsgType.SpawnPrefab, msg);
						}
						else if(NetworkServer.active)
						{
							SpawnNotificationCallback(msg.Spawn (null));
						}
					}
				}
				else
				{
					// A missing prefab is still reported as a null arrival, so the count can
					// complete.
					SpawnNotificationCallback(null);
				}
			}
			else
			{
				GameObject spawned = schematic.SpawnPrefab (id, pos, rot, keepReference);
				if(spawned != null)
				{
					spawned.SetActive (true);
					// Scale is set before parenting unless the placement scales after mounting. In
					// that case it is set once the parent is assigned, since local scale then
					// refers to the new parent.
					if(setScale && (!mount || !place.scaleAfterMount))
					{
						spawned.transform.localScale = sc;
					}
					if(setName)
					{
						spawned.name = name.GetValue(schematic);
					}
					
					if(parent != null)
					{
						if(mount) 
						{
							// The spawn is parented under the target's child that
							// TransformHelper.GetChild finds by place.childName.
							spawned.transform.SetParent(TransformHelper.GetChild(place.childName, parent.transform));
							if(setScale && place.scaleAfterMount)
							{
								spawned.transform.localScale = sc;
							}
						}
					}

					if(useAudio)
					{
						PlayAudio (schematic, spawned);
					}
						
					UseObject(schematic, spawned);
				}
			}
		}

		private void PlayAudio(Schematic schematic, GameObject gameObject)
		{
			AudioClip clip = null;
			if(useSoundType)
			{
				// The sound components are asked in order, and the first non-null clip is used.
				// Without such a component no clip is found and nothing plays.
				SoundAssignmentComponent[] soundComponents = gameObject.GetComponents<SoundAssignmentComponent>();
				if(soundComponents != null)
				{
					for(int i = 0; i < soundComponents.Length; i++)
					{
						clip = soundComponents[i].GetClip(soundTypeID);
						if(clip != null)
						{
							break;
						}
					}
				}
			}
			else
			{
				clip = audioClip.GetAudioClip(schematic);
			}

			if(clip != null)
			{
				audio.PlayAudio(gameObject, clip, schematic);
			}
		}

		private void UseObject(Schematic schematic, GameObject gameObject) {
			if(UsedObjectChange.SelectedData == useObjectChange) 
			{
				// first is true only for the first object used in a run and is cleared right
				// after.
				dataChange.Change(gameObject, schematic, first);
			} 
			else if (UsedObjectChange.SelectedObject == useObjectChange) 
			{
				Maki.Game.Interactions.Selected = gameObject.GetComponent<SelectableObject>();
			}
			first = false;
		}

		public void SpawnNotificationCallback(GameObject gameObject)
		{
			// Called once per spawn attempt, including null results, so spawnedCount follows the
			// list entries consumed.
			spawnedCount++;
			if(schematic != null && gameObject != null)
			{
				schematic.AddSpawnedPrefab (id, gameObject);
				if(useAudio)
				{
					PlayAudio(schematic, gameObject);
				}
				UseObject (schematic, gameObject);
			}

			//in continue all executed
			if(schematic != null && (list == null || list.Count == spawnedCount))
			{
				// Without a list there was a single spawn, so the node finishes. With a list, it
				// finishes here only when waitBetween is set, because Execute already called next
				// otherwise. The state is then cleared, so later callbacks only raise the count.
				if(waitBetween || list == null)
				{
					schematic.NodeFinished (next);
				}
				list = null;
				index = 0;
				schematic = null;
			}
		}

		//Details
		public override string GetNodeDetails ()
		{
			// Example: network, prefab 1, spawn point 5 gives 'Network Prefab 1: Spawn ID 5'.
			if(SpawnTarget.SpawnPoint == targetType) {
				return (networkSpawn ? "Network " : "") + "Prefab " + id + ": Spawn ID " + spawnID;
			} else if(SpawnTarget.Position == targetType) {
				return (networkSpawn ? "Network " : "") + "Prefab " + id + ": " + position;
			} else if(targetType == SpawnTarget.Object) {
				return (networkSpawn ? "Network " : "") + "Prefab " + id + ": " + useObject + (mount ? " (mount)" : "");
			}
			return (networkSpawn ? "Network " : "") + "Prefab " + id;
		}

		public override Color EditorColor
		{
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
