/*
 * Runs, on the server, the tagged machines a client requested and reports back when they are done.
 * The constructor copies the request settings, the Add methods collect objects, start objects,
 * tags and variables, and Start gathers matching TaggedMachineComponents and steps through them
 * with StartNextMachine. CheckEnd and MachineEnded move the loop on, with an optional delay or a
 * wait for machines to end, and Finished returns the pooled lists and notifies the requesting
 * connection.
 */
using Makinom.Behaviours;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class NetworkTaggedMachine
	{
		private VariableHandler handler;
		private List<string> tags = new List<string>();
		private List<GameObject> machineObjects = Maki.Pooling.GameObjectLists.Get();
		private List<GameObject> startList = Maki.Pooling.GameObjectLists.Get();
		private int taggedID = -1;
		private int connectionID = -1;
		private int callbackID = -1;
		private bool all = false;
		private float timeBetween = 0f;
		private bool wait = false;
		private bool singleExecution = false;
		private bool useSameObject = false;
		private Needed needed = Needed.One;
		private List<TaggedMachineComponent> machineList;
		private int machineIndex = 0;
		private int startIndex = 0;
		/// <summary>
		/// startCounter counts machines that started, endCounter those that ended; with wait set,
		/// finishing needs the two to be equal.
		/// </summary>
		private int startCounter = 0;
		private int endCounter = 0;
		private MachineEnded machineEndedCall;

		public NetworkTaggedMachine()
		{
		}

		public NetworkTaggedMachine(int taggedID, int connectionID, RequestTaggedMachineNetMsg message)
		{
			this.taggedID = taggedID;
			this.connectionID = connectionID;
			all = message.all;
			timeBetween = message.timeBetween;
			wait = message.wait;
			singleExecution = message.singleExecution;
			useSameObject = message.useSameObject;
			needed = message.needed;
		}

		public int ConnectionID
		{
			get { return connectionID; }
		}
		
		public void AddMachineObject(GameObject gameObject)
		{
			if (gameObject != null)
				machineObjects.Add(gameObject);
		}

		public void AddStartingObject(GameObject gameObject)
		{
			if (gameObject != null)
				startList.Add(gameObject);
		}

		public void AddTag(string tag)
		{
			tags.Add(tag);
		}

		/// <summary>
		/// The handler is created on the first non-null message and passed to every started
		/// machine; without variables it stays null.
		/// </summary>
		public void AddVariable(BaseVariableNetMsg message)
		{
			if (message != null)
			{
				if (handler == null)
					handler = new VariableHandler();
				message.Change(handler);
			}
		}

		public void Start(int callbackID)
		{
			this.callbackID = callbackID;
			machineIndex = 0;
			startIndex = 0;
			startCounter = 0;
			endCounter = 0;
			machineEndedCall = MachineEnded;
			machineList = new List<TaggedMachineComponent>();

			// With all set, every active matching machine in the scene is a candidate; otherwise
			// only those on or under the added objects are.
			if (all)
			{
				TaggedMachineComponent[] components = Object.FindObjectsOfType<TaggedMachineComponent>();
				if (components != null)
				{
					for (int i = 0; i < components.Length; i++)
					{
						if (components[i].isActiveAndEnabled && components[i].startSetting.CheckTags(tags, needed))
							machineList.Add(components[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < machineObjects.Count; i++)
				{
					if (machineObjects[i] != null)
					{
						TaggedMachineComponent[] components = machineObjects[i].GetComponentsInChildren<TaggedMachineComponent>();
						if (components != null)
						{
							for (int j = 0; j < components.Length; j++)
							{
								if (components[j].isActiveAndEnabled && components[j].startSetting.CheckTags(tags, needed))
									machineList.Add(components[j]);
							}
						}
					}
				}
			}
			
			if (machineList.Count > 0)
				StartNextMachine();
			else
				Finished();
		}

		public void Finished()
		{
			Maki.Pooling.GameObjectLists.Add(machineObjects);
			Maki.Pooling.GameObjectLists.Add(startList);

			if (callbackID >= 0)
				NetworkServer.SendToClient(connectionID, NetMsgType.TaggedMachineFinished, new CallbackNetMsg(callbackID));
		}

		public IEnumerator StartNextMachineAfter()
		{
			yield return new WaitForSeconds(timeBetween);
			StartNextMachine();
		}

		public void StartNextMachine()
		{
			bool endReached = false;
			bool result = false;
			if (machineList[machineIndex] != null)
			{
				int stIndex = startIndex;

				//See if we have another node machine to run
				int mcIndex = machineIndex;
				// The cursor moves before the start: each machine runs once per start object, or
				// once with useSameObject. Example: two machines and three start objects give six
				// starts, and endReached turns true on the sixth.
				startIndex++;
				if (useSameObject || startIndex >= startList.Count)
				{
					machineIndex++;
					startIndex = 0;
					endReached = (machineIndex >= machineList.Count);
				}

				startCounter++;
				if (machineList[mcIndex].StartTag(useSameObject ? machineList[mcIndex].gameObject : stIndex < startList.Count ? startList[stIndex] : null, tags, needed, handler, machineEndedCall))
				{
					result = true;
				}
				else
				{
					// A machine that refuses to start is not counted.
					startCounter--;
				}
			}
			else
			{
				machineIndex++;
				endReached = (machineIndex >= machineList.Count);
			}

			if (result)
			{
				// Without singleExecution the next start follows at once, except that with wait
				// the last start leaves finishing to MachineEnded; with singleExecution each next
				// start waits for MachineEnded, and only the last start without wait finishes
				// here.
				if ((singleExecution && !wait && endReached) || (!singleExecution && (!wait || !endReached)))
					CheckEnd(result);
			}
			else
			{
				CheckEnd(result);
			}
		}

		/// <summary>
		/// doWait only decides whether timeBetween is waited before the next start; past the last
		/// machine, finishing is immediate without wait and otherwise needs every started machine
		/// to have ended.
		/// </summary>
		private void CheckEnd(bool doWait)
		{
			if (machineList != null)
			{
				if (machineIndex < machineList.Count)
				{
					if (doWait && timeBetween > 0f)
						Maki.StartCoroutine(StartNextMachineAfter());
					else
						StartNextMachine();
				}
				else if (!wait || startCounter == endCounter)
				{
					//Clear the notify end call, otherwise we'll have issues
					for (int i = 0; i < machineList.Count; i++)
					{
						if (machineList[i] != null)
							machineList[i].ClearNotifyEnd();
					}

					Finished();
				}
			}
		}

		public void MachineEnded(BaseMachineComponent machineComponent)
		{
			endCounter++;
			if (machineList != null
				&& ((singleExecution && machineIndex < machineList.Count) || (wait && machineIndex >= machineList.Count)))
			{
				CheckEnd(true);
			}
		}
	}
}
