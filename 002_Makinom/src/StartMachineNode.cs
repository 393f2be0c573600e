/*
 * Starts a machine from a schematic asset for each pairing of selected machine objects and
 * starting objects, one pairing per Continue step. Execute fills two pooled object lists, resets
 * the indices and counters and runs the first step. CheckEnd then delays the next step, runs it
 * directly or, once every pairing is used, returns the lists to the pool and finishes the node.
 * Started machines report back through ExecutionEnded, since the node passes itself as the
 * IExecutionStarter, and runningCounter lets CheckEnd wait for all of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	namespace Schematics
	{
		namespace Nodes
		{
			/// <summary>
			/// Schematic node that starts a new machine.
			/// </summary>
			[EditorHelp("Start Machine", "Starts a machine with a defined schematic and uses game objects of this schematic as machine object and starting object.\nThe machine will be executed for each combination of machine object and starting object. E.g. 1 machine object and 3 starting objects result in 3 started machines.")]
			[NodeInfo("Machine")]
			public class StartMachineNode : BaseSchematicNode, IExecutionStarter
			{
				#region variable counter
				[EditorLayout("setCounter", true, endCheckGroup = true, autoInit = true)]
				/// <summary>
				/// Optional int variable counter that'll count the machines when they are started.
				/// </summary>
				public SchematicVariableSet variableCounter;
				#endregion

				/// <summary>
				/// The machine settings.
				/// </summary>
				public SchematicMachineStart machineStart = new SchematicMachineStart();

				#region default options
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

				/// <summary>
				/// Read by CheckEnd and ExecutionEnded whatever waitBetween is set to; with
				/// waitBetween off it delays releasing the schematic lock instead of delaying the
				/// next node.
				/// </summary>
				[EditorHelp("Wait", "Wait for all machines to finish before executing the next node.")]
				[EditorLayout("waitBetween", true, endCheckGroup = true)]
				/// <summary>
				/// If enabled, wait with executing the nextNode until all machines have finished.
				/// </summary>
				public bool wait = true;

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

				/// <summary>
				/// Pooled lists filled in Execute and returned to Maki.Pooling once all pairings
				/// are used; startList stays null when useSameObject is set.
				/// </summary>
				private List<GameObject> machineList, startList;
				/// <summary>
				/// counter feeds the int variable counter, runningCounter counts started machines
				/// that haven't reported back, and perFrameCounter counts CheckEnd passes toward
				/// startsPerFrame; Execute resets all of them.
				/// </summary>
				private int counter = 0, machineIndex = 0, startIndex = 0, runningCounter = 0, perFrameCounter = 0;
				/// <summary>
				/// timeBetweenValue is read once per Execute and kept here for every later
				/// CheckEnd.
				/// </summary>
				private float tmpTimeBetween = 0f;
				/// <summary>
				/// Stored in Execute so StartMachine, ExecutionEnded and CheckEnd can reach the
				/// schematic after Execute has returned.
				/// </summary>
				private Schematic schematic;

				#region variable counter
				[EditorHelp("Set Counter", "Set an int variable as counter for started machines.\nThe int variable will be set to the number of started machines before starting the machine.\nI.e. the first machine will have the value 0, the 2nd machine will have value 1, etc.")]
				[EditorInfo(separator = true, titleLabel = "Int Variable Counter")]
				/// <summary>
				/// If enabled, set the variable with each started machine.
				/// </summary>
				public bool setCounter = false;
				#endregion

				#region machine object
				[EditorInfo(separator = true, titleLabel = "Machine Object")]
				/// <summary>
				/// Object selection on which the machine will be started.
				/// </summary>
				public SchematicObjectSelection usedObject = new SchematicObjectSelection();
				#endregion

				#region start object
				[EditorHelp("Use Same Object", "Use the same game object that's used as machine object as starting object.\nI.e. each machine object will start with itself as starting object. Otherwise (e.g. selecting the same game object) it'll use every possible combination of machine and starting objects.")]
				[EditorInfo(separator = true, titleLabel = "Starting Object")]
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

				public override void SetData(DataObject data)
				{
					base.SetData(data);

					// When the data holds a schematicAsset key at top level, the whole data object
					// is handed to machineStart.
					if(data.Contains<MakinomSchematicAsset>("schematicAsset")) { machineStart.SetData(data); }

					// A plain float stored under timeBetween is wrapped into a SchematicFloat.
					if(data.Contains<float>("timeBetween")) { float f = 0f; data.Get("timeBetween", ref f); timeBetweenValue = new SchematicFloat(f); }
					if(data.Contains<DataObject>("machineObject")) { usedObject.SetData(data.GetFile("machineObject")); }
					if(data.Contains<DataObject>("startingObject")) { usedObject2.SetData(data.GetFile("startingObject")); }
				}

				public override void Execute(Schematic schematic)
				{
					// Without a schematic asset nothing can be started, so the node moves on.
					if(machineStart.schematicAsset != null)
					{
						// Lists still held from a previous run go back to the pool before being
						// replaced.
						if(machineList != null) { Maki.Pooling.GameObjectLists.Add(machineList); }
						machineList = usedObject.GetObjects(schematic);
						if(startList != null) { Maki.Pooling.GameObjectLists.Add(startList); }
						startList = useSameObject ? null : usedObject2.GetObjects(schematic);

						machineIndex = 0;
						startIndex = 0;
						runningCounter = 0;
						counter = 0;
						perFrameCounter = 0;

						if(machineList.Count > 0)
						{
							tmpTimeBetween = timeBetweenValue.GetValue(schematic);
							this.schematic = schematic;
							// With waitBetween off, the node locks the schematic and calls
							// NodeFinished right after the first step, so the next node runs while
							// the remaining machines start; CheckEnd removes the lock at the end.
							if(!waitBetween)
							{
								this.schematic.AddLockNode(this);
							}
							Continue(schematic);

							if(!waitBetween)
							{
								schematic.NodeFinished(next);
							}
						}
						else
						{
							Maki.Pooling.GameObjectLists.Add(machineList);
							machineList = null;
							Maki.Pooling.GameObjectLists.Add(startList);
							startList = null;
							schematic.NodeFinished(next);
						}
					}
					else
					{
						schematic.NodeFinished(next);
					}
				}

				public override void Continue(Schematic schematic)
				{
					bool end = false;
					int selectMachine = 0, selectObject = 0;
					bool machineWasStarted = false;

					// A null machine object is skipped without a start, and CheckEnd gets false,
					// so no time-between delay follows.
					if(machineList[machineIndex] != null)
					{
						selectObject = startIndex;
						selectMachine = machineIndex;
						++startIndex;
						// Pairings advance starting object first: with 2 machine objects and 3
						// starting objects the steps are (0,0), (0,1), (0,2), (1,0), (1,1), (1,2),
						// for 6 starts. With an empty start list each machine object starts once
						// with a null starting object, because startIndex 1 already reaches Count
						// 0.
						if(useSameObject || startIndex >= startList.Count)
						{
							++machineIndex;
							startIndex = 0;
							end = (machineIndex >= machineList.Count);
						}
						machineWasStarted = true;
						StartMachine(machineList[selectMachine], useSameObject ? machineList[selectMachine] : (selectObject < startList.Count ? startList[selectObject] : null));
					}
					else
					{
						++machineIndex;
						end = (machineIndex >= machineList.Count);
					}

					// Checked again because CheckEnd's cleanup, reachable through ExecutionEnded,
					// sets machineList to null if a machine ends during StartMachine.
					if(machineList != null)
					{
						// CheckEnd runs here when nothing was started, when IsMulti is set, or
						// when all pairings are used and wait is off; otherwise a machine started
						// with IsMulti false leaves the next step to ExecutionEnded, so such
						// machines start one after another.
						if(!(machineWasStarted && !machineStart.IsMulti) ||
							(!wait && machineIndex >= machineList.Count))
						{
							CheckEnd(machineWasStarted);
						}
						else if(!machineWasStarted ||
							(!machineStart.IsMulti && !wait && end) ||
							(machineStart.IsMulti && (!wait || !end)))
						{
							CheckEnd(machineWasStarted);
						}
					}
				}

				private void StartMachine(GameObject machine, GameObject start)
				{
					// Every handler from variableCounter gets the same value, the number of
					// machines started before this one: 0 for the first, 1 for the second.
					if(setCounter)
					{
						// set variable
						string key = variableCounter.key.GetValue(schematic);
						List<VariableHandler> list = variableCounter.GetHandlers(schematic);
						for(int i = 0; i < list.Count; ++i)
						{
							variableCounter.ChangeInt(schematic, list[i], key, counter, FloatOperator.Set);
						}
						Maki.Pooling.VariableHandlerLists.Add(list);
						++counter;
					}

					// Incremented before Start, so the count already includes this machine if it
					// ends during the call.
					++runningCounter;
					machineStart.Start(schematic, this, machine, start, null);
				}

				/// <summary>
				/// Called for each machine that ends. It continues through CheckEnd(true), which
				/// applies the time-between delay, when IsMulti is false and pairings remain, or
				/// when wait is on and every pairing has been started, so the final ending machine
				/// lets CheckEnd finish the node.
				/// </summary>
				public void ExecutionEnded(GameObject startingObject)
				{
					--runningCounter;
					if(machineList != null &&
						((!machineStart.IsMulti && machineIndex < machineList.Count) ||
						(wait && machineIndex >= machineList.Count)))
					{
						CheckEnd(true);
					}
				}

				#region add IExecutionStarter implementation
				/// <summary>
				/// IExecutionStarter members: there is no game object, Enabled is always true and
				/// DontDestroy does nothing.
				/// </summary>
				public void DontDestroy() { }

				public UnityEngine.GameObject GameObject { get { return null; } }

				public bool Enabled { get { return true; } }
				#endregion

				private void CheckEnd(bool doWait)
				{
					if(schematic != null && machineList != null)
					{
						// check next machine
						if(machineIndex < machineList.Count)
						{
							// doWait is false for skipped null objects, so only real starts are
							// followed by a delay; with tmpTimeBetween 0.5, each next step runs
							// through StartContinue half a second later.
							if(doWait && tmpTimeBetween > 0f)
							{
								schematic.StartContinue(tmpTimeBetween, this);
							}
							else
							{
								// Continue and CheckEnd call each other directly, so with
								// startsPerFrame 100 the 101st counted pass resets the count and
								// defers the step with StartContinue(0f).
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
							if(!wait || runningCounter == 0)
							{
								// clean up machine list
								Maki.Pooling.GameObjectLists.Add(machineList);
								// Setting machineList to null also makes ExecutionEnded and
								// CheckEnd ignore later reports from this run.
								machineList = null;
								machineIndex = 0;

								Maki.Pooling.GameObjectLists.Add(startList);
								startList = null;
								startIndex = 0;

								// Reached only when wait is off or runningCounter is 0. With
								// waitBetween the schematic is still on this node and moves on
								// now; otherwise it already moved on in Execute and only the lock
								// is released.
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

				public override string GetNodeDetails()
				{
					// Appends " (wait)" to machineStart's text only when both waitBetween and wait
					// are on.
					return machineStart + (waitBetween && wait ? " (wait)" : "");
				}

				public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
			}
		}
	}
}
