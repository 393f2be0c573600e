/*
 * Starts Tagged Machine components whose tags match this node's tags, either locally or by asking
 * a game server to start them. Locally, Execute collects active matching components from the whole
 * scene or from the selected objects and scope. Continue then starts one
 * component-and-starting-object pairing per step, and CheckEnd decides whether to delay, run or
 * finish the next step, while MachineEnded counts ended machines. Over the network, Execute
 * requests an id, ReceivedTaggedID sends the objects, variables and tags for that id followed by
 * the start request, and ReceivedFinished moves the schematic on.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Makinom.Networking;
using Makinom.Behaviours;

namespace Makinom
{
	namespace Schematics
	{
		namespace Nodes
		{
			/// <summary>
			/// Schematic node that starts a tagged machine.
			/// </summary>
			[EditorHelp("Start Tagged Machine", "Starts 'Tagged Machine' components added to a game object.\nAll tagged machines with valid variable conditions that match the defined tags will be started.\nThis schematic will continue while the tagged machines are executed.")]
			[NodeInfo("Machine")]
			public class StartTaggedMachineNode : BaseSchematicNode
			{
				[EditorHelp("Network Start", "Start the 'Tagged Machine' component on the server.\nLocal variable sharing is only used when started locally (e.g. due to client not being connected) or already running on the server, otherwise only the defined variables will be forwarded to the server.\nLocal variable changes on the server aren't transfered back to the client.")]
				/// <summary>
				/// If enabled, the machine will be started on the game server.
				/// </summary>
				public bool networkStart = false;

				#region send variables
				[EditorInfo(separator = true, titleLabel = "Network Local Variable Forwarding")]
				[EditorArray(false, "Add Variable", "Adds a variable that will be forwarded to the tagged machine on the server.\nWhen starting tagged machine over the network, local variable sharing isn't possible.", "", "Remove", "Removes this variable from the list", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[]{"Forward Variable", "Define the variable that will be forwarded to the tagged machine on the server.\nWhen starting tagged machine over the network, local variable sharing isn't possible.", ""})]
				[EditorLayout("networkStart", true, endCheckGroup = true, autoInit = true)]
				/// <summary>
				/// Variable settings to send to the server.
				/// </summary>
				public NetworkSyncVariable[] networkVariable;
				#endregion

				#region default options
				/// <summary>
				/// Passes this schematic's variables to each started machine; when off, StartTag
				/// gets null.
				/// </summary>
				[EditorHelp("Share Local Variables", "The called machine will share the local variables with this schematic.")]
				[EditorInfo(separator = true)]
				public bool shareVariables = false;

				/// <summary>
				/// Only read when shareVariables is on; each start then gets a new VariableHandler
				/// built from the schematic's variables instead of the same instance.
				/// </summary>
				[EditorHelp("Copy Variables", "The called machine will copy the variables, not use the same set.\nIf disabled, the actual variables will be shared - changing the variable in the called machine will also change it in this schematic.")]
				[EditorLayout("shareVariables", true, endCheckGroup = true)]
				public bool copyVariables = false;

				[EditorHelp("Time Between (s)", "The time in seconds between starting two machines.\nOnly used if greater than 0 and more than one machine will be started.")]
				[EditorInfo(separator = true)]
				/// <summary>
				/// Time (in seconds) between two started machines.
				/// </summary>
				public SchematicFloat timeBetweenValue = new SchematicFloat();

				[EditorHelp("Wait Between", "Wait for all machines to start before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
				/// <summary>
				/// If enabled, wait with executing the nextNode until all machines have been started.
				/// </summary>
				public bool waitBetween = true;

				[EditorHelp("Wait", "Wait for all machines to finish before executing the next node.")]
				[EditorLayout("waitBetween", true, endCheckGroup = true)]
				/// <summary>
				/// If enabled, wait with executing the nextNode until all machines have finished.
				/// </summary>
				public bool wait = true;

				/// <summary>
				/// When set, Continue skips CheckEnd after a successful start unless that start was
				/// the last one and wait is off; MachineEnded then triggers the next start, so
				/// machines run one at a time.
				/// </summary>
				[EditorHelp("Single Execution", "Wait for a machine to finish before starting the next machine.")]
				public bool singleExecution = false;

				[EditorHelp("Limit Starts per Frame", "Limit the machines started per frame.\nUse this option if you get a 'StackOverflowException' error message - this can happen if too many machines are started in a single frame.")]
				[EditorInfo(separator = true)]
				[EditorLayout("timeBetween", 0f, setDefault = true, defaultValue = false)]
				/// <summary>
				/// If enabled, only a specific number of machines will be started per frame.
				/// </summary>
				public bool limitStartsPerFrame = false;

				[EditorHelp("Starts per Frame", "Define the number of machines that can be started in a single frame.")]
				[EditorLayout("limitStartsPerFrame", true, endCheckGroup = true, endGroups = 2)]
				[EditorLimit(1, false)]
				/// <summary>
				/// Number of machines that can be started per frame.
				/// </summary>
				public int startsPerFrame = 100;
				#endregion

				#region machine object
				/// <summary>
				/// When set, the machine object selection and scope are ignored and every active
				/// Tagged Machine component in the scene is searched.
				/// </summary>
				[EditorHelp("All Machines", "All available 'Tagged Machine' components in the scene will be used.")]
				[EditorInfo(separator = true, titleLabel = "Machine Object", label = "The game object on which the machine will be started.")]
				public bool all = false;
				[EditorLayout("all", false, autoInit = true)]
				/// <summary>
				/// Object selection on which the machine will be started.
				/// </summary>
				public SchematicObjectSelection usedObject = new SchematicObjectSelection();
				[EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n- Single: A single tagged machine attached to the game object.\n- In Children: A single tagged machine attached to the game object or any child object.\n- In Parent: A single tagged machine attached to the game object or any parent object.\n- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n- All: All tagged machines attached to the game object.\n- All In Children: All tagged machines attached to the game object and child objects.\n- All In Parent: All tagged machines attached to the game object and parent objects.\n- All From Root: All tagged machines attached to the game object's root and child objects (from the root).")]
				[EditorLayout(endCheckGroup = true)]
				/// <summary>
				/// The game object's game object and its component's scope.
				/// </summary>
				public ComponentScope scope = ComponentScope.AllInChildren;
				#endregion

				#region start object
				[EditorHelp("Use Same Object", "Use the same game object that's used as machine object as starting object.\nI.e. each machine object will start with itself as starting object. Otherwise (e.g. selecting the same game object) it'll use every possible combination of machine and starting objects.")]
				[EditorInfo(separator = true, titleLabel = "Starting Object", label = "The game object used as starting object.\nThe machine will be started for each object.")]
				/// <summary>
				/// If enabled, every machine_object will start with itself as starting object.
				/// </summary>
				public bool useSameObject = false;

				[EditorLayout("useSameObject", false, endCheckGroup = true)]
				/// <summary>
				/// Object selection used as machine's starting object.
				/// </summary>
				public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
				#endregion

				#region tag
				/// <summary>
				/// Passed with tag to CheckTags for every candidate component, to StartTag, and to
				/// the network request.
				/// </summary>
				[EditorHelp("Needed", "Either all or only one of the tags must match.")]
				[EditorInfo(isEnumToolbar = true, toolbarWidth = 75f, separator = true, titleLabel = "Tag Settings")]
				/// <summary>
				/// Determine if all tags must match or only one.
				/// </summary>
				public Needed needed = Needed.One;

				[EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\nIf the tags of the machine match this tag (and its variable conditions are valid), it will be started.")]
				[EditorArray(false, "Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
				/// <summary>
				/// Tags that will be matched for the machine start condition.
				/// </summary>
				public string[] tag = new string[0];
				#endregion

				/// <summary>
				/// Components to start on the local path; cleared, not nulled, at the end of a run.
				/// </summary>
				private List<TaggedMachineComponent> machineList;
				/// <summary>
				/// networkObjectList holds the selected machine objects until ReceivedTaggedID
				/// sends them; startList is null when useSameObject is set, and both go back to
				/// Maki.Pooling after use.
				/// </summary>
				private List<GameObject> networkObjectList, startList;
				/// <summary>
				/// startCounter counts successful StartTag calls and endCounter counts MachineEnded
				/// calls; CheckEnd treats equal values as every started machine having ended.
				/// </summary>
				private int machineIndex = 0, startIndex = 0, startCounter = 0, endCounter = 0, perFrameCounter = 0;
				private float tmpTimeBetween = 0f;
				private Schematic schematic;
				/// <summary>
				/// Delegate for MachineEnded, created on the first local Execute and passed to
				/// every StartTag call.
				/// </summary>
				private MachineEnded machineEndedCall;

				public override void SetData(DataObject data)
				{
					base.SetData(data);

					// A plain float stored under timeBetween is wrapped into a SchematicFloat.
					if(data.Contains<float>("timeBetween")) { float f = 0f; data.Get("timeBetween", ref f); timeBetweenValue = new SchematicFloat(f); }
					// A machineObject selection from the data replaces usedObject only when all is
					// off.
					if(data.Contains<DataObject>("machineObject") && !all) { usedObject = new SchematicObjectSelection(); usedObject.SetData(data.GetFile("machineObject")); }
					if(data.Contains<DataObject>("startingObject")) { usedObject2.SetData(data.GetFile("startingObject")); }
				}

				public override void Execute(Schematic schematic)
				{
					// Read once per Execute; the network request carries the same value.
					tmpTimeBetween = timeBetweenValue.GetValue(schematic);
					// The network path is taken only when networkStart is on and the client can
					// send; otherwise the machines start locally even with networkStart on.
					if(networkStart && Maki.Networking.CanClientSend)
					{
						if(networkObjectList != null) { Maki.Pooling.GameObjectLists.Add(networkObjectList); }
						networkObjectList = all ? null : usedObject.GetObjects(schematic);
						if(startList != null) { Maki.Pooling.GameObjectLists.Add(startList); }
						startList = useSameObject ? null : usedObject2.GetObjects(schematic);
						// With all on no object list is needed, so the request is sent without
						// checking for objects.
						if(all || networkObjectList.Count > 0)
						{
							this.schematic = schematic;
							// The request holds only the settings; objects, variables and tags
							// follow in ReceivedTaggedID once its callback receives an id.
							RequestTaggedMachineNetMsg msg = new RequestTaggedMachineNetMsg(all, tmpTimeBetween, wait, singleExecution, useSameObject, needed);
							msg.callbackID = Maki.Networking.ClientCallback.RegisterInt(ReceivedTaggedID);
							Maki.Networking.Client.Send(NetMsgType.TaggedMachineID, msg);
							// With waitBetween off the schematic moves on now under a lock;
							// otherwise it stays on this node until ReceivedFinished.
							if(!waitBetween)
							{
								this.schematic.AddLockNode(this);
								schematic.NodeFinished(next);
							}
						}
						else
						{
							Maki.Pooling.GameObjectLists.Add(networkObjectList);
							networkObjectList = null;
							Maki.Pooling.GameObjectLists.Add(startList);
							startList = null;
							schematic.NodeFinished(next);
						}
					}
					else
					{
						perFrameCounter = 0;
						machineIndex = 0;
						startIndex = 0;
						startCounter = 0;
						endCounter = 0;

						// The method group is converted to a delegate once and reused, so later
						// runs don't allocate a new one.
						if(machineEndedCall == null) { machineEndedCall = MachineEnded; }
						if(startList != null) { Maki.Pooling.GameObjectLists.Add(startList); }
						startList = useSameObject ? null : usedObject2.GetObjects(schematic);

						ArrayHelper.GetBlank(ref machineList);
						if(all)
						{
							// FindObjectsOfType searches the scene; a candidate is kept only if
							// isActiveAndEnabled is true and CheckTags passes with tag and needed.
							TaggedMachineComponent[] components = UnityEngine.Object.FindObjectsOfType<TaggedMachineComponent>();
							if(components != null)
							{
								for(int i = 0; i < components.Length; ++i)
								{
									if(components[i].isActiveAndEnabled && components[i].startSetting.CheckTags(tag, needed))
									{
										machineList.Add(components[i]);
									}
								}
							}
						}
						else
						{
							List<GameObject> list = usedObject.GetObjects(schematic);
							// Single scopes add at most one component per object, the others add
							// every component found. Nothing removes duplicates, so a component
							// reachable from two selected objects is added twice, e.g. with
							// AllInChildren when both a parent and its child are selected.
							if(ComponentHelper.IsSingleScope(scope))
							{
								for(int j = 0; j < list.Count; ++j)
								{
									TaggedMachineComponent ts = ComponentHelper.GetSingle<TaggedMachineComponent>(list[j], scope);
									if(ts != null && ts.isActiveAndEnabled && ts.startSetting.CheckTags(tag, needed)) { machineList.Add(ts); }
								}
							}
							else
							{
								for(int j = 0; j < list.Count; ++j)
								{
									TaggedMachineComponent[] all = ComponentHelper.GetAll<TaggedMachineComponent>(list[j], scope);
									if(all != null)
									{
										for(int i = 0; i < all.Length; ++i)
										{
											if(all[i].isActiveAndEnabled && all[i].startSetting.CheckTags(tag, needed))
											{
												machineList.Add(all[i]);
											}
										}
									}
								}
							}
							// The object list is only needed to find components and goes back to
							// the pool right away.
							Maki.Pooling.GameObjectLists.Add(list);
						}

						// With no matching components nothing starts and the node finishes at
						// once.
						if(machineList.Count > 0)
						{
							this.schematic = schematic;
							Continue(schematic);

							if(!waitBetween)
							{
								this.schematic.AddLockNode(this);
								schematic.NodeFinished(next);
							}
						}
						else
						{
							Maki.Pooling.GameObjectLists.Add(startList);
							startList = null;
							schematic.NodeFinished(next);
						}
					}
				}

				public override void Continue(Schematic schematic)
				{
					bool end = false;
					int selectMachine = 0, selectObject = 0;
					bool machineWasStarted = false;

					// A component destroyed since it was collected compares equal to null through
					// Unity's object equality, so it's skipped and CheckEnd gets false.
					if(machineList[machineIndex] != null)
					{
						// the machine that should be executed
						selectObject = startIndex;
						selectMachine = machineIndex;
						++startIndex;
						// Pairings advance starting object first; with useSameObject each
						// component starts once with its own game object, and with an empty start
						// list each component starts once with a null starting object.
						if(useSameObject || startIndex >= startList.Count)
						{
							++machineIndex;
							startIndex = 0;
							end = (machineIndex >= machineList.Count);
						}

						// Counted before StartTag so the count is in place if the machine ends
						// during the call; a refused start is taken back, so only successful
						// starts stay counted.
						++startCounter;
						if(machineList[selectMachine].StartTag(useSameObject ? machineList[selectMachine].gameObject : (selectObject < startList.Count ? startList[selectObject] : null), tag, needed, shareVariables ? (copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables) : null, machineEndedCall))
						{
							machineWasStarted = true;
						}
						else
						{
							--startCounter;
						}
					}
					else
					{
						++machineIndex;
						end = (machineIndex >= machineList.Count);
					}

					// Example with singleExecution off and wait on: every pairing but the last
					// calls CheckEnd and moves on, the last one (end true) doesn't, and the node
					// finishes when MachineEnded finds startCounter equal to endCounter. A refused
					// start always calls CheckEnd with false.
					if(!machineWasStarted ||
							(singleExecution && !wait && end) ||
							(!singleExecution && (!wait || !end)))
					{
						CheckEnd(machineWasStarted);
					}
				}

				/// <summary>
				/// Called through machineEndedCall by each ending machine. It continues when
				/// singleExecution is on and components remain, or when wait is on and all have
				/// been started, in which case CheckEnd compares the two counters.
				/// </summary>
				public void MachineEnded(BaseMachineComponent machineComponent)
				{
					++endCounter;
					if(machineList != null &&
						((singleExecution && machineIndex < machineList.Count) ||
						(wait && machineIndex >= machineList.Count)))
					{
						CheckEnd(true);
					}
				}

				private void CheckEnd(bool doWait)
				{
					if(schematic != null && machineList != null)
					{
						// check next machine
						if(machineIndex < machineList.Count)
						{
							// doWait is false after a refused or skipped start, so only real
							// starts are followed by the tmpTimeBetween delay.
							if(doWait && tmpTimeBetween > 0f)
							{
								schematic.StartContinue(tmpTimeBetween, this);
							}
							else
							{
								// Continue and CheckEnd call each other directly; once
								// perFrameCounter exceeds startsPerFrame, e.g. on the 101st pass
								// at 100, the count resets and the next step goes through
								// StartContinue(0f) instead.
								if(limitStartsPerFrame)
								{
									// count
									++perFrameCounter;
									if(perFrameCounter > startsPerFrame)
									{
										perFrameCounter = 0;
										schematic.StartContinue(0f, this);
									}
									else
									{
										Continue(schematic);
									}
								}
								else
								{
									Continue(schematic);
								}
							}
						}
						else
						{
							// wait while all machines haven't finished
							if(!wait || startCounter == endCounter)
							{
								// clean up machine list
								for(int i = 0; i < machineList.Count; ++i)
								{
									// Each collected component gets ClearNotifyEnd before the list
									// is cleared.
									if(machineList[i] != null) { machineList[i].ClearNotifyEnd(); }
								}
								machineList.Clear();

								Maki.Pooling.GameObjectLists.Add(startList);
								startList = null;

								// With waitBetween the schematic moves on now; otherwise it
								// already moved on in Execute and only the lock is released.
								if(waitBetween)
								{
									schematic.NodeFinished(next);
								}
								else
								{
									schematic.RemoveLockNode(this);
								}
							}
						}
					}
				}

				/// <summary>
				/// Client callback for the id from the TaggedMachineID request. Only objects with a
				/// network identity are sent: machine objects (unless all is on) first, then
				/// starting objects, and both lists return to the pool.
				/// </summary>
				public void ReceivedTaggedID(int taggedID)
				{
					// send start objects
					if(!all && networkObjectList != null)
					{
						for(int i = 0; i < networkObjectList.Count; ++i)
						{
							if(networkObjectList[i] != null && ComponentHelper.GetNetworkIdentity(networkObjectList[i]) != null)
							{
								Maki.Networking.Client.Send(NetMsgType.TaggedMachineObject, new TaggedMachineObjectNetMsg(taggedID, networkObjectList[i]));
							}
						}
					}
					Maki.Pooling.GameObjectLists.Add(networkObjectList); networkObjectList = null;
					if(startList != null)
					{
						for(int i = 0; i < startList.Count; ++i)
						{
							if(startList[i] != null && ComponentHelper.GetNetworkIdentity(startList[i]) != null)
							{
								Maki.Networking.Client.Send(NetMsgType.TaggedStartingObject, new TaggedMachineObjectNetMsg(taggedID, startList[i]));
							}
						}
						Maki.Pooling.GameObjectLists.Add(startList); startList = null;
					}

					// send variables
					if(networkVariable != null && networkVariable.Length > 0)
					{
						// Each NetworkSyncVariable adds its set messages for the schematic's
						// variables to this list, and each entry is then sent with the tagged id.
						List<KeyValuePair<short, BaseVariableNetMsg>> list = new List<KeyValuePair<short, BaseVariableNetMsg>>();
						for(int i = 0; i < networkVariable.Length; ++i)
						{
							networkVariable[i].AddSetMessage(schematic.Variables, schematic, ref list);
						}

						if(list != null && list.Count > 0)
						{
							for(int i = 0; i < list.Count; ++i)
							{
								Maki.Networking.Client.Send(NetMsgType.TaggedMachineVariable, new TaggedMachineVariableNetMsg(taggedID, list[i].Key, list[i].Value));
							}
						}
					}

					// send tags
					for(int i = 0; i < tag.Length; ++i)
					{
						// Tags go one message each under the same id, and the start request goes
						// last, with ReceivedFinished registered as its callback.
						Maki.Networking.Client.Send(NetMsgType.TaggedMachineTag, new TaggedMachineTagNetMsg(taggedID, tag[i]));
					}

					// start machine
					Maki.Networking.Client.Send(NetMsgType.StartTaggedMachine, new StartTaggedMachineNetMsg(taggedID, Maki.Networking.ClientCallback.Register(ReceivedFinished)));
				}

				/// <summary>
				/// Registered with the start request. It mirrors Execute's waitBetween choice by
				/// either moving the schematic on now or releasing the lock taken there.
				/// </summary>
				public void ReceivedFinished()
				{
					if(schematic != null)
					{
						if(waitBetween)
						{
							schematic.NodeFinished(next);
						}
						else
						{
							schematic.RemoveLockNode(this);
						}
					}
				}

				public override string GetNodeDetails()
				{
					// E.g. a network start with all on and tags a and b gives "Network All: a, b";
					// without all, the object selection's text comes before the colon.
					StringBuilder sb = new StringBuilder();
					if(networkStart) { sb.Append("Network "); }
					if(all) { sb.Append("All: "); }
					else { sb.Append(usedObject).Append(": "); }
					for(int i = 0; i < tag.Length; ++i)
					{
						if(i > 0) { sb.Append(", "); }
						sb.Append(tag[i]);
					}
					return sb.ToString();
				}

				public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
			}
		}
	}
}
