/*
 * Defines the two base classes all schematic nodes share: a node with a single output and a check
 * node with two outputs. Each node stores its links to following nodes as integer indexes. It
 * exposes them to the editor through GetNextCount, GetNextName, GetNext and SetNext, and these
 * four must agree on what each output index means. The check node replaces the single 'Next'
 * output with 'Success' at index 0, backed by next, and 'Failed' at index 1, backed by nextFail.
 */
namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// A base schematic node, that all nodes are derived from.
	/// </summary>
	public abstract class BaseSchematicNode: CoreSchematicNode
	{
		/// <summary>
		/// Is the node enabled (will be executed) or disabled (will not be executed)?
		/// </summary>
		[EditorHelp("Enabled", "This node is enabled and will be executed.\nIf disabled, the node wont execute and the next node ('Next' or 'Success') will be executed.", "")]
		[EditorInfo(hide = true, isToggleLeft = true, setWidth = true, fieldWidth = 150)]
		public bool active = true;

		/// <summary>
		/// Should the node be executed if the schematic is stopped?
		/// </summary>
		[EditorHelp("Execute On Stop", "This node will be executed if the schematic is stopped.", "")]
		[EditorInfo(hide = true, isToggleLeft = true, setWidth = true, fieldWidth = 150)]
		public bool executeOnStop = false;

		/// <summary>
		/// The next node.
		/// </summary>
		[EditorInfo(hide = true)]
		public int next = -1;

	    /// <summary>
	    /// The derived nodes shown end Execute by handing the schematic a next node index, either
	    /// through NodeFinished or through StartTime.
	    /// </summary>
	    public abstract void Execute(Schematic schematic);

		public virtual void SchematicStopped(Schematic schematic)
		{
		}

		/// <summary>
		/// Continue schematic with this node after it has been suspended by e.g. 'Wait For Input' or Wait node.
		/// This will be called before pause is set to false.
		/// </summary>
		/// <param name="schematic"></param>
		public virtual void Continue(Schematic schematic)
		{
		}

        public override string GetNodeName()
        {
            return "";
        }

        public override string GetNodeDetails()
        {
            return "";
        }

        public override string GetNextName(int index)
        {
            return "Next";
        }

        public override int GetNextCount()
        {
            return 1;
        }

        /// <summary>
        /// There is only one output, so index is ignored and next is returned for any value.
        /// </summary>
        public override int GetNext(int index)
        {
            return next;
        }

        /// <summary>
        /// Any index writes the single link, matching GetNext.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            this.next = next;
        }

		/// <summary>
		/// The enable flag the editor toggles is the serialized active field, so the getter and
		/// setter read and write the same value.
		/// </summary>
		public override bool IsEnabled
		{
			get { return active; }
			set { active = value; }
		}

		public override bool ShowEnableToggle
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A base schematic check node, that nodes that work like an if-else check are derived from.
	/// This base node automatically adds a second none, that is executed if check fails/is invalid.
	/// </summary>
	public abstract class BaseSchematicCheckNode : BaseSchematicNode
	{
		/// <summary>
		/// The next node if check fails.
		/// </summary>
		[EditorInfo(hide = true)]
		public int nextFail = -1;

		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Success";
			}
			else if (index == 1)
			{
				return "Failed";
			}
            else
            {
                return "";
            }
		}

		public override int GetNextCount()
		{
			return 2;
		}

		/// <summary>
		/// Indexes other than 0 and 1 give -1, and SetNext ignores them, so out-of-range editor
		/// calls change nothing.
		/// </summary>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return next;
			}
			else if (index == 1)
			{
				return nextFail;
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
			else if (index == 1)
			{
				nextFail = next;
			}
		}
    }
}
