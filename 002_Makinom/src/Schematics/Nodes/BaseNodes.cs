/*
 * Provides the basic flow nodes of a schematic: a placeholder that keeps unknown data, a timed
 * wait, a random branch, a comment and a chance branch. Each Execute picks a next node index and
 * hands it to the schematic, either at once through NodeFinished or after a delay through
 * StartTime. Nodes with several outputs override GetNextCount, GetNextName, GetNext and SetNext,
 * so the editor's output index maps onto their own arrays.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// An empty node, that is used if the original node type was not found for some reason.
	/// </summary>
	[NodeInfo("Base")]
	[EditorHelp("Empty", "This is an empty node.\nThis node being empty can be the result of a custom node script not being found (e.g. removed from the project).\n" +
	            "This node will remember the data previously stored in it in case the script is added to the project again at a later time.", "")]
	public class EmptyNode: BaseSchematicNode
	{
		/// <summary>
		/// The full loaded data is kept here so that GetData can return it unchanged when the
		/// schematic is saved again.
		/// </summary>
		DataObject data;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.data = data;
		}

		/// <summary>
		/// Returns exactly the stored object, or null if SetData was never called on this node.
		/// </summary>
		public override DataObject GetData()
		{
			return data;
		}

		/// <summary>
		/// Nothing runs here; control passes straight on through next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(next);
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.baseNodeColor; }
        }
    }

	/// <summary>
	/// Waits for a defined amount of time.
	/// </summary>
	[NodeInfo("Base")]
	[EditorHelp("Wait", "Waits for a defined time.", "")]
	public class WaitNode : BaseSchematicNode
	{
		/// <summary>
		/// The time in seconds.
		/// </summary>
		[EditorHelp("Time (s)", "The time in second that will be waited.\nWhen using 'Random', this is the lower limit of the random time.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat time = new SchematicFloat(1f);

		/// <summary>
		/// Should the time be a random value between two values?
		/// </summary>
		[EditorHelp("Random", "Wait for a random amount of time between two defined values ('Time' and 'Time 2').\nIf disabled, the node waits for the time defined in 'Time'.", "")]
		public bool random = false;
		/// <summary>
		/// The second time value used if time is random.
		/// </summary>
		[EditorHelp("Time 2 (s)", "The upper limit of the random time in seconds.", "")]
		[EditorInfo(separator = true)]
		[EditorLimit("time", false)]
		[EditorLayout("random", true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat time2; // everything is true, because nulls can't be saved, no easy workaround :(

		/// <summary>
		/// With random on, a wait length between time and time2 is drawn through UnityWrapper.Range
		/// each time the node runs; otherwise time is used as is. In both cases StartTime is given
		/// next, so the schematic continues there after the delay rather than finishing at once.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (random)
			{
				schematic.StartTime(UnityWrapper.Range(time.GetValue(schematic), time2.GetValue(schematic)), next);
			}
			else
			{
				schematic.StartTime(time.GetValue(schematic), next);
			}
		}

		/// <summary>
		/// With time 1 and time2 3, random on gives '1s - 3s' and random off gives only '1s'.
		/// </summary>
		public override string GetNodeDetails()
		{
			return random ? time + "s - " + time2 + "s" : time + "s";
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.baseNodeColor; }
        }
    }

	/// <summary>
	/// Node that executes a random next node.
	/// </summary>
	[NodeInfo("Base")]
	[EditorHelp("Random", "Randomly executes a next node out of a list of defined nodes.", "")]
	public class RandomNode : BaseSchematicNode
	{
		/// <summary>
		/// The array of nodes that will be used.
		/// </summary>
		[EditorInfo(hide = true, instanceCallback = "buttons:randomnode")]
		public int[] random = new int[] { -1 };

		/// <summary>
		/// One array entry is picked, so every entry has an equal share, and listing the same
		/// target twice doubles its chance. An entry of -1 is passed on as is.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(random[UnityWrapper.Range(0, random.Length)]); // note: Random.Range is int (inclusive, exclusive)
		}

		public override string GetNextName(int index)
		{
			return "Random " + index;
		}

		/// <summary>
		/// There is one editor output per array entry, and output index i reads and writes
		/// random[i] directly.
		/// </summary>
		public override int GetNextCount()
		{
			return random.Length;
		}

		public override int GetNext(int index)
		{
			return random[index];
		}

		public override void SetNext(int index, int next)
		{
			random[index] = next;
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.baseNodeColor; }
        }
    }

	/// <summary>
	/// A node that only has a comment.
	/// Can be used in the schematic to make comments.
	/// </summary>
	[NodeInfo("Base")]
	[EditorHelp("Comment", "Leave a comment in your schematic.\nThis node does nothing and is only for commentary purposes.", "")]
	public class CommentNode: BaseSchematicNode
	{
		/// <summary>
		/// The comment of this node.
		/// </summary>
		[EditorHelp("Comment", "The comment.", "")]
		[EditorInfo(isTextArea = true)]
		public string comment = "";

		/// <summary>
		/// The comment has no effect at run time; the node only passes control on to next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return comment;
		}

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.baseNodeColor; }
        }
    }

	/// <summary>
	/// Node that executes a new next node by chance.
	/// </summary>
	[NodeInfo(new string[] { "Base", "Check" })]
	[EditorHelp("Chance", "Which node will be executed next is decided by chance.\n" +
	                      "The chance is checked against a random number between two values (default 0 and 100, you can change this in the game settings).\n" +
	                      "The next node of the first defined value range, that includes the chance, will be executed.\nIf no range contains the chance, 'Failed' will be executed.", "")]
	public class ChanceNode : BaseSchematicNode
	{
		/// <summary>
		/// The ranges.
		/// </summary>
        [EditorArray(false,
            "Add Range", "Adds a range for the chance check.", "",
            "Remove", "Removes this range.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
            foldoutText = new string[] { "Range", "Define the minimum and maximum value of the range.\nIf the random chance value is within the range (i.e. minimum <= chance <= maximum), this range's next node will be executed.", "" })]
		public SchematicChanceNextNode[] range = new SchematicChanceNextNode[] { new SchematicChanceNextNode() };

		// Here next serves as the 'Failed' output. Ranges are tested in array order, and the first
		// one whose Contains accepts the chance wins, so of two overlapping ranges the earlier one
		// takes the shared values. For example, with ranges 0-30 and 31-100, a random value of 45
		// fails the first range and selects the second one's next. If no range accepts the value,
		// the failed link is used.
		public override void Execute(Schematic schematic)
		{
			int nextValue = next; // use fail

			float chance = Maki.GameSettings.GetRandom();
			for (int i = 0; i < range.Length; i++)
			{
				if (range[i].Contains(chance, schematic))
				{
					nextValue = range[i].next;
					break;
				}
			}

			schematic.NodeFinished(nextValue);
		}

		// Output 0 is 'Failed'; any output i above 0 stands for range[i - 1], so output 1 is
		// labelled '0: ' followed by the first range and ' %'.
		public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Failed";
            }
            else if (index > 0)
            {
                return (index - 1) + ": " + range[index - 1] + " %";
            }
            else
            {
                return "";
            }
        }

		// The extra output at index 0 belongs to the failed link, which shifts every range up by
		// one index in GetNext and SetNext.
		public override int GetNextCount()
		{
			return range.Length + 1; // +1 is fail
		}

		public override int GetNext(int index)
        {
            if (index == 0)
            {
                return next;
            }
            else if (index > 0)
            {
                return range[index - 1].next;
            }
            else
            {
                return -1;
            }
        }
        
        public override void SetNext(int index, int next)
        {
            if (index == 0)
            {
                this.next = next;
            }
            else if (index > 0)
            {
                range[index - 1].next = next;
            }
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.baseNodeColor; }
        }
    }
}
