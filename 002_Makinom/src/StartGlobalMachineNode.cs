/*
 * Calls one global machine, picked by index, from a schematic node and hands it a machine object
 * and a starting object resolved from the running schematic. Execute either moves on to the next
 * node right away or, when waiting, passes the schematic as starter and leaves the moving on to
 * that call. An index outside the global machine list skips straight to the next node.
 */
using UnityEngine;

namespace Makinom
{
	namespace Schematics
	{
		namespace Nodes
		{
			/// <summary>
			/// Schematic node that calls a global machine.
			/// </summary>
			[EditorHelp("Start Global Machine", "Calls a global machine.\nThe event will continue after the global machine has finished.\nIf the global machine can't be executed (e.g. event file not found), the next node will be executed immediately.")]
			[NodeInfo("Machine")]
			public class StartGlobalMachineNode : BaseSchematicNode
			{
				#region input id
				[EditorLayout("setInputID", true, endCheckGroup = true, autoInit = true)]
				/// <summary>
				/// The input id.
				/// </summary>
				public SchematicInputID inputID;
				#endregion

				[EditorHelp("Global Machine", "Select the global machine that will be called.")]
				[EditorInfo(DataType.GlobalMachine)]
				/// <summary>
				/// ID of the global machine.
				/// </summary>
				public int id = 0;

				[EditorHelp("Wait", "Wait for the global machine to finish playing before continuing with this schematic.")]
				/// <summary>
				/// If enabled, wait for the event to finish.
				/// </summary>
				public bool wait = false;

				/// <summary>
				/// When enabled, Execute passes inputID's value as the called machine's input ID;
				/// otherwise the call is made without one.
				/// </summary>
				[EditorHelp("Set Input ID", "Override the global machine's input ID.")]
				[EditorInfo(separator = true)]
				public bool setInputID = false;

				[EditorInfo(separator = true, titleLabel = "Machine Object")]
				/// <summary>
				/// Object selection that will be used as machine object.
				/// </summary>
				public SchematicObjectSelection usedObject = new SchematicObjectSelection();

				[EditorInfo(separator = true, titleLabel = "Starting Object")]
				/// <summary>
				/// Object selection that will be used as starting object.
				/// </summary>
				public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

				public override void SetData(DataObject data)
				{
					base.SetData(data);
					
					// Object selections stored under these separate keys are read after
					// base.SetData has applied the rest of the data.
					if(data.Contains<DataObject>("machineObject")) { usedObject.SetData(data.GetFile("machineObject")); }
					if(data.Contains<DataObject>("startingObject")) { usedObject2.SetData(data.GetFile("startingObject")); }
				}

				public override void Execute (Schematic schematic)
				{
					// Accepts only indices 0 to Count - 1; e.g. with 3 global machines, an id of 3
					// or -1 goes to the else branch and the node finishes at once.
					if(id >= 0 && id < Maki.GlobalMachines.Count)
					{
						// The next node is set before the call because, when waiting, this node
						// never calls NodeFinished itself.
						schematic.SetNextNode(next);
						if(setInputID)
						{
							Maki.GlobalMachines.Get(id).Call(machineObject:usedObject.GetObject(schematic), startingObject:usedObject2.GetObject(schematic), starter:wait ? schematic : null, usedInputID:inputID.GetInputID(schematic));
						}
						else
						{
							Maki.GlobalMachines.Get(id).Call(machineObject:usedObject.GetObject(schematic), startingObject:usedObject2.GetObject(schematic), starter:wait ? schematic : null);
						}
						// Without waiting, the starter passed was null, so the schematic moves on
						// here.
						if(!wait) { schematic.NodeFinished(next); }
					}
					else
					{
						schematic.NodeFinished(next);
					}
				}

				public override string GetNodeDetails()
				{
					return Maki.GlobalMachines.GetName(id);
				}

				public override Color EditorColor { get { return Maki.EditorSettings.machineNodeColor; } }
			}
		}
	}
}
