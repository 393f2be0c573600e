/*
 * Provides the input nodes of a schematic: an immediate key check, a wait for a key press, a
 * blocked-key check, setting a key's axis and resetting input. The fork nodes map editor output
 * indexes onto their key check arrays. Index 0 is kept for the 'no input' link whenever one
 * exists, and an 'Any Key' mode uses only the first array entry's link. Key state is read and
 * written through Maki.InputKeys by input key ID. The waiting nodes hand the schematic a wait and
 * a next node instead of finishing at once.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// An input key fork.
	/// </summary>
	[NodeInfo(new string[] { "Input", "Check/Input" })]
	[EditorHelp("Input Key", "Checks one or more input keys.\nIf an input key is pressed, it's next node will be executed.\nIf no input key is pressed, 'Failed: No Input' will be executed.", "")]
	public class InputKeyForkNode: BaseSchematicNode
	{
		/// <summary>
		/// If an input key is pressed, the next node (specified in input key information) will be executed.
		/// </summary>
		[EditorHelp("Any Key", "Any key (keyboard, mouse, etc.) can be used.", "")]
		public bool any = false;
		/// <summary>
		/// The input key check array.
		/// </summary>
        [EditorArray(false, 
            "Add Input Key", "Adds an input key.", "", 
            "Remove", "Removes this input key.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, 
            foldoutText = new string[] { "Input Key", "Define the input key check that must be valid.", "" })]
        [EditorLayout("any", false, endCheckGroup = true)]
		public SchematicInputKeyCheck[] keyCheck = new SchematicInputKeyCheck[] { new SchematicInputKeyCheck() };

		// Input is checked only in the frame the node runs; nothing is waited for. With any on,
		// Unity's anyKeyDown decides and keyCheck[0].next is used. Otherwise the keys are tested
		// in array order and the first valid one wins, so an earlier entry shadows a later one
		// that is also pressed. When nothing matches, next, the 'Failed: No Input' link, is used.
		public override void Execute(Schematic schematic)
		{
			int nextValue = next; // use specific-input-key-not-pressed next

			if(any)
			{
				if(Input.anyKeyDown)
				{
					nextValue = keyCheck[0].next;
				}
			}
			else
			{
				for(int i = 0; i < keyCheck.Length; i++)
				{
					if(keyCheck[i].Check(schematic))
					{
						nextValue = keyCheck[i].next;
						break;
					}
				}
			}

			schematic.NodeFinished(nextValue);
		}

		// Output 0 is always the failed link. With any on, output 1 is 'Any Key' and reads
		// keyCheck[0]. Otherwise output i reads keyCheck[i - 1], so with three keys output 2 is
		// key 1.
		public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Failed: No Input";
            }
            else if (any && index == 1)
            {
                return "Any Key";
            }
            else if (index > 0)
            {
                return (index - 1) + ": " + keyCheck[index - 1];
            }
            else
            {
                return "";
            }
        }

		// With any on, only two outputs exist even though keyCheck can hold more entries; those
		// extra entries keep their links but are neither shown nor used.
		public override int GetNextCount()
		{
			return any ? 2 : (keyCheck.Length + 1);
		}

		public override int GetNext(int index)
        {
            if (index == 0)
            {
                return next;
            }
            else if (any && index == 1)
            {
                return keyCheck[0].next;
            }
            else if (index > 0)
            {
                return keyCheck[index - 1].next;
            }
            else
            {
                return -1;
            }
        }

        // Writes mirror GetNext: index 0 is the failed link and higher indexes go to
        // keyCheck[index - 1], which in any mode means only index 1 and keyCheck[0].
        public override void SetNext(int index, int next)
        {
            if (index == 0)
            {
                this.next = next;
            }
            else if (any && index == 1)
            {
                keyCheck[0].next = next;
            }
            else if (index > 0)
            {
                keyCheck[index - 1].next = next;
            }
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.inputNodeColor; }
        }
    }

	/// <summary>
	/// A wait for input fork, i.e. waits for an input key to be pressed.
	/// </summary>
	[NodeInfo("Input")]
	[EditorHelp("Wait For Input", "Waits for an input key (out of multiple keys) to be pressed, either for a set amount of time, or until the key has been pressed.\n" +
	                              "The next node of the input key that's pressed first will be executed.\n" +
	                              "If waiting for time and no key was pressed in time, 'Failed: No Input' will be executed.", "")]
	public class WaitForInputForkNode: BaseSchematicNode
	{
		/// <summary>
		/// If an input key is pressed, the next node (specified in input key information) will be executed.
		/// </summary>
		[EditorHelp("Any Key", "Any key (keyboard, mouse, etc.) can be used.", "")]
		public bool any = false;
		/// <summary>
		/// Wait for input without or with a time limit.
		/// </summary>
		[EditorHelp("Wait", "The schematic will wait for a set amount of time for a key press.\nIf disabled, the schematic will wait until a key has been pressed.", "")]
		public bool wait = false;
		/// <summary>
		/// The time in seconds to wait for an input.
		/// </summary>
        [EditorHelp("Time (s)", "The time in seconds to wait for a key to be pressed.", "")]
        [EditorLayout("wait", true, endCheckGroup = true)]
		public SchematicFloat timeValue = new SchematicFloat(1f);
		/// <summary>
		/// The input key check array.
		/// </summary>
        [EditorArray(false,
            "Add Input Key", "Adds an input key.", "", 
            "Remove", "Removes this input key.", "", noRemoveCount = 1, isCopy = true, isMove = true, foldout = true,
            foldoutText = new string[] { "Input Key", "Define the input key and check that will be used.", "" })]
        [EditorLayout("any", false, endCheckGroup = true)]
		public SchematicInputKeyCheck[] inputKey = new SchematicInputKeyCheck[] { new SchematicInputKeyCheck() };

		/// <summary>
		/// When the saved data holds a plain 'time' float, that number replaces timeValue as a
		/// fixed SchematicFloat. This happens after base.SetData has run.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

            // before v1.06.0000
            if (data.Contains<float>("time"))
            {
                float time = 0f;
                data.Get<float>("time", ref time);
                timeValue = new SchematicFloat(time);
            }
        }

		/// <summary>
		/// The node does not finish here; WaitForButton takes over and is given the links to
		/// continue with. A time of -1 is passed when wait is off. With any on, an empty key array
		/// is passed: a key press leads to inputKey[0].next and the timeout to next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if(any)
			{
				schematic.WaitForButton(new SchematicInputKeyCheck[0], wait ? Mathf.Max(timeValue.GetValue(schematic)) : -1f, inputKey[0].next, next);
			}
			else
			{
				schematic.WaitForButton(inputKey, wait ? Mathf.Max(timeValue.GetValue(schematic)) : -1f, -1, next);
			}
		}

		public override string GetNodeDetails()
		{
			return wait ? timeValue + "s" : "";
		}

		/// <summary>
		/// The output layout depends on wait. With wait on, output 0 is 'Failed: No Input' and keys
		/// start at 1; with it off, there is no failed output and keys start at 0. So with three
		/// keys, output 2 is inputKey[1] when waiting and inputKey[2] when not. Turning wait on or
		/// off shifts these indexes, but the links stay stored on the inputKey entries themselves.
		/// </summary>
		public override string GetNextName(int index)
        {
            if(wait)
            {
                if (index == 0)
                {
                    return "Failed: No Input";
                }
                else if (any && index == 1)
                {
                    return "Any Key";
                }
                else if (index > 0)
                {
                    return "Input Key " + (index - 1) + ": " + Maki.InputKeys.GetName(inputKey[index - 1].inputKeyID);
                }
            }
            else
            {
                if (any && index == 0)
                {
                    return "Any Key";
                }
                else
                {
                    return "Input Key " + index + ": " + Maki.InputKeys.GetName(inputKey[index].inputKeyID);
                }
            }

            return "";
        }

		/// <summary>
		/// For example, any off with three keys and wait on gives 4 outputs, while any on with wait
		/// off gives 1.
		/// </summary>
		public override int GetNextCount()
		{
			return (any ? 1 : inputKey.Length) + (wait ? 1 : 0);
		}

		public override int GetNext(int index)
        {
            if (wait)
            {
                if (index == 0)
                {
                    return next;
                }
                else if (any && index == 1)
                {
                    return inputKey[0].next;
                }
                else if (index > 0)
                {
                    return inputKey[index - 1].next;
                }
            }
            else
            {
                if (any && index == 0)
                {
                    return inputKey[0].next;
                }
                else
                {
                    return inputKey[index].next;
                }
            }

            return -1;
        }

        /// <summary>
        /// This must use the same index layout as GetNext and GetNextName, or a link set in the
        /// editor lands on a different key.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            if (wait)
            {
                if (index == 0)
                {
                    this.next = next;
                }
                else if (any && index == 1)
                {
                    inputKey[0].next = next;
                }
                else if (index > 0)
                {
                    inputKey[index - 1].next = next;
                }
            }
            else
            {
                if (any && index == 0)
                {
                    inputKey[0].next = next;
                }
                else
                {
                    inputKey[index].next = next;
                }
            }
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.inputNodeColor; }
        }
    }

	/// <summary>
	/// Node that checks if an input key is blocked.
	/// </summary>
	[NodeInfo(new string[] { "Input", "Check/Input" })]
	[EditorHelp("Is Input Key Blocked", "Checks if an input key is blocked.\nIf the input key is blocked, 'Success' is executed, otherwise 'Failed'.", "")]
	public class IsInputKeyBlockedNode: BaseSchematicCheckNode
	{
		/// <summary>
		/// The input key that will be checked.
		/// </summary>
		[EditorHelp("Input Key", "Select the input key that will be checked.", "")]
		[EditorInfo(DataType.InputKey)]
		public int inputKeyID = 0;

        // A blocked key leads to 'Success' and an unblocked one to 'Failed'.
        public override void Execute(Schematic schematic)
        {
            if (Maki.InputKeys.Get(inputKeyID).Blocked)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

		public override string GetNodeDetails()
		{
			return Maki.InputKeys.GetName(inputKeyID);
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.inputNodeColor; }
        }
    }

	/// <summary>
	/// Node that can set the axis values of an input key.
	/// </summary>
	[NodeInfo("Input")]
	[EditorHelp("Set Input Key", "Set the axis of an input key.", "")]
	public class SetInputKeyNode: BaseSchematicNode
	{
		/// <summary>
		/// Evaluated on each run and passed as the first argument to SetAxisSchematic, together
		/// with the axis value.
		/// </summary>
		public SchematicInputID inputID = new SchematicInputID();
		/// <summary>
		/// The input key that's axis will be set.
		/// </summary>
		[EditorHelp("Input Key", "Select the input key that will be used.", "")]
		[EditorInfo(DataType.InputKey)]
		public int inputKeyID = 0;
        /// <summary>
        /// Should the input key automatically be reset after a set amount in time?
        /// </summary>
        [EditorHelp("Reset Axis", "Automatically reset the axis after a defined amount of time.\nThis will set the axis back to 0 after the time.", "")]
        public bool reset = false;
        /// <summary>
        /// Should the next node be executed after the reset is finished?
        /// </summary>
        [EditorHelp("Wait", "Wait until the axis has been reset before the next node is executed.", "")]
        [EditorLayout("reset", true)]
        public bool wait = false;
		/// <summary>
		/// The time in seconds after which the input key axis is automatically reset.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds before resetting the axis.", "")]
        [EditorLayout(endCheckGroup = true)]
		public SchematicFloat timeValue = new SchematicFloat(1f);
		/// <summary>
		/// The function value that represents how this key axis will be affected.
		/// </summary>
		[EditorHelp("Axis Value", "The value the input axis will be set to.\nThe value should be between -1 and 1.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat value = new SchematicFloat();

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // before v1.06.0000
            if (data.Contains<float>("time"))
            {
                float time = 0f;
                data.Get<float>("time", ref time);
                timeValue = new SchematicFloat(time);
            }
        }

        /// <summary>
        /// With reset on, the reset time is clamped to at least 0, so -2 becomes 0; with reset off,
        /// -1 is passed. Only when reset and wait are both on does the schematic wait that same
        /// time before going to next. Otherwise it continues at once while the key handles the
        /// reset.
        /// </summary>
        public override void Execute(Schematic schematic)
		{
			float time = reset ? Mathf.Max(0, timeValue.GetValue(schematic)) : -1f;
			Maki.InputKeys.Get(inputKeyID).SetAxisSchematic(inputID.GetInputID(schematic), value.GetValue(schematic), time);

			if(reset && wait)
			{
				schematic.StartTime(time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
        }

		/// <summary>
		/// With reset off, only the key name and the value are shown. With reset on, the reset time
		/// is appended, and '(wait)' marks a reset the schematic waits for.
		/// </summary>
		public override string GetNodeDetails()
		{
			return Maki.InputKeys.GetName(inputKeyID) + ": " + value + (reset ? "Reset after " + timeValue + (wait ? "s (wait)" : "s") : "");
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.inputNodeColor; }
        }
    }

	/// <summary>
	/// Node used to reset all input axes.
	/// </summary>
	[NodeInfo("Input")]
	[EditorHelp("Reset Input Axes", "Resets all input or only of a defined input key." +
	                                 "All axes and buttons return to 0 (i.e. no input) for one frame.", "")]
	public class ResetInputAxesNode: BaseSchematicNode
	{
		/// <summary>
		/// Should all keys be reset?
		/// </summary>
		[EditorHelp("Reset All", "Reset all input.\nIf disabled, only a defined input key will be reset.", "")]
        public bool all = true;
        /// <summary>
        /// Should Unity inputs be reset also?
        /// </summary>
        [EditorHelp("Reset Unity Input", "Also resets Unity inputs.\nIf disabled, only Makinom's internal input keys will be reset.", "")]
        [EditorLayout("all", true)]
        public bool resetUnityInput = true;
		/// <summary>
		/// The input key that will bre reset (only used if 'all' is false).
		/// </summary>
		[EditorHelp("Input Key", "Select the input key that will be used.", "")]
        [EditorLayout(endCheckGroup = true, elseCheckGroup = true)]
        [EditorInfo(DataType.InputKey)]
		public int inputKeyID = 0;

		/// <summary>
		/// With all on, every input key is reset, and resetUnityInput decides whether Unity input
		/// is reset too. Otherwise only the selected key is reset and resetUnityInput is not used.
		/// Either way the node continues with next in the same step.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (all)
			{
				Maki.InputKeys.ResetInputAxes(resetUnityInput);
			}
			else
			{
				Maki.InputKeys.Get(inputKeyID).Reset();
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return all ? "All input" : Maki.InputKeys.GetName(inputKeyID);
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.inputNodeColor; }
        }
    }
}
