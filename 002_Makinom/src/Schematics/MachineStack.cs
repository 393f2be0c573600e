using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	/// <summary>
	/// Machine stack.
	/// </summary>
	public class MachineStack : IExecutionStarter
	{
		private IExecutionStarter starter;
		private VariableHandler localVariables;
		private SelectedDataHandler selectedData;
		private List<MachineStackWrapper> stack = new List<MachineStackWrapper>();
		private MachineStackWrapper runningMachine;
		
		private float timeBetween = 0f;
		private bool executing = false;
		private bool stopFlag = false;

		/// <summary>
		/// Determines whether this machine stack contains the schematic asset.
		/// </summary>
		public bool ContainsSchematicAsset(MakinomSchematicAsset schematicAsset)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsSchematicAsset(schematicAsset))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether this machine stack contains the machine game object.
		/// </summary>
		public bool ContainsMachineObject(GameObject gameObject)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsMachineObject(gameObject))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Determines whether this machine contains the starting game object.
		/// </summary>
		public bool ContainsStartingObject(GameObject gameObject)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsStartingObject(gameObject))
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Clear this machine stack.
		/// </summary>
		public void Clear()
		{
			stack.Clear();
		}

		/// <summary>
		/// Gets the machine count in this machine stack.
		/// </summary>
		public int Count
		{
			get
			{
				return stack.Count;
			}
		}
				
		/// <summary>
		/// Adds a machine to this stack.
		/// </summary>
		public void Add(MachineStackWrapper machine, VariableListChangeType change, bool randomInsert, int index)
		{
			if (change == VariableListChangeType.Add)
			{
				stack.Add(machine);
			}
			else if (VariableListChangeType.Insert == change)
			{
				if (index >= 0 && index < stack.Count)
				{
					stack.Insert(index, machine);
				}
				else
				{
					stack.Add(machine);
				}
			}
			else if (VariableListChangeType.Set == change)
			{
				if (index >= 0 && index < stack.Count)
				{
					stack[index] = machine;
				}
				else
				{
					stack.Add(machine);
				}
			}
			else if (VariableListChangeType.Random == change)
			{
				if (stack.Count > 0)
				{
					if (randomInsert)
					{
						stack.Insert(UnityWrapper.Range(0, stack.Count), machine); 
					}
					else
					{
						stack[UnityWrapper.Range(0, stack.Count)] = machine; 
					}
				}
				else
				{
					stack.Add(machine);
				}
			}
			else if (VariableListChangeType.Last == change)
			{
				if (stack.Count > 0)
				{
					stack[stack.Count - 1] = machine;
				}
				else
				{
					stack.Add(machine);
				}
			}
		}

		/// <summary>
		/// Removes a machine from this stack.
		/// </summary>
		public void Remove(VariableListGetType getType, int index)
		{
			if (getType == VariableListGetType.Index)
			{
				if (index >= 0 && index < stack.Count)
				{
					stack.RemoveAt(index);
				}
				else if (stack.Count > 0)
				{
					stack.RemoveAt(stack.Count - 1);
				}
			}
			else if (VariableListGetType.Random == getType)
			{
				if (stack.Count > 0)
				{
					stack.RemoveAt(UnityWrapper.Range(0, stack.Count));
				}
			}
			else if (VariableListGetType.Last == getType)
			{
				if (stack.Count > 0)
				{
					stack.RemoveAt(stack.Count - 1);
				}
			}
		}
		
		/// <summary>
		/// Removes the schematic asset from this stack.
		/// </summary>
		public void RemoveSchematicAsset(MakinomSchematicAsset schematicAsset, bool all)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsSchematicAsset(schematicAsset))
				{
					stack.RemoveAt(i--);

					if (!all)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Removes the machine object from this stack.
		/// </summary>
		public void RemoveMachineObject(GameObject gameObject, bool all)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsMachineObject(gameObject))
				{
					stack.RemoveAt(i--);
					
					if (!all)
					{
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the starting object from this stack.
		/// </summary>
		public void RemoveStartingObject(GameObject gameObject, bool all)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (stack[i].IsStartingObject(gameObject))
				{
					stack.RemoveAt(i--);
					
					if (!all)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Reverses the stack.
		/// </summary>
		public void Reverse()
		{
			stack.Reverse();
		}

		/// <summary>
		/// Shuffles the stack.
		/// </summary>
		public void Shuffle()
		{
			ArrayHelper.Shuffle<MachineStackWrapper>(ref stack);
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="MachineStack"/> is executing.
		/// </summary>
		public bool Executing
		{
			get
			{
				return executing;
			}
		}

		/// <summary>
		/// Start the machine stack with the specified variables.
		/// </summary>
		public void Start(IExecutionStarter starter, float timeBetween, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (!executing)
			{
				this.starter = starter;
				this.timeBetween = timeBetween;
				this.localVariables = localVariables;
				this.selectedData = selectedData;
				runningMachine = null;
				stopFlag = false;
				executing = true;
				StartNextMachine();
			}
			else if (starter is Object ? ((Object)starter != null) : (starter != null))
			{
				starter.ExecutionEnded(null);
			}
		}

		/// <summary>
		/// Stop the machine stack execution.
		/// </summary>
		public void Stop(bool stopRunningMachine)
		{
			if (executing)
			{
				stopFlag = true;

				if (stopRunningMachine && runningMachine != null)
				{
					runningMachine.Stop();
				}
			}
		}

		/// <summary>
		/// Start the next machine.
		/// </summary>
		private void NextMachine()
		{
			if (timeBetween > 0f && !stopFlag && stack.Count > 0)
			{
				Maki.StartCoroutine(NextMachineWait());
			}
			else
			{
				StartNextMachine();
			}
		}

		private IEnumerator NextMachineWait()
		{
			yield return new WaitForSeconds(timeBetween);
			StartNextMachine();
		}

		private void StartNextMachine()
		{
			if (!stopFlag && stack.Count > 0)
			{
				runningMachine = stack[0];
				stack.RemoveAt(0);
				
				if (runningMachine.IsMulti)
				{
					runningMachine.Start(null, localVariables, selectedData);
					NextMachine();
				}
				else
				{
					runningMachine.Start(this, localVariables, selectedData);
				}
			}
			else
			{
				executing = false;
				stopFlag = false;
				runningMachine = null;

				if (starter is Object ? ((Object)starter != null) : (starter != null))
				{
					starter.ExecutionEnded(null);
				}
			}
		}

		/// <summary>
		/// An execution has ended.
		/// </summary>
		public void ExecutionEnded(GameObject startingObject)
		{
			runningMachine = null;

			if (executing)
			{
				NextMachine();
			}
		}

		/// <summary>
		/// Dont destroy.
		/// </summary>
		public void DontDestroy()
		{

		}

		/// <summary>
		/// Gets the game object.
		/// </summary>
		public GameObject GameObject
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="Makinom.Schematics.MachineStack"/> is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return true;
			}
		}
	}
}
