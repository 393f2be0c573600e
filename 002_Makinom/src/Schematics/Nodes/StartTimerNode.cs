/*
 * Starts a count-up or count-down timer on a float variable for every handler that the variable
 * setting resolves to. Execute computes the end time and the optional start time once, before the
 * loop. For each handler it first stores the start value, if enabled, and then starts the timer,
 * so the timer begins from that value. With the end type None, the endTime field is not evaluated
 * and 0 is passed as the end. The node always continues through next.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Start Timer", "Starts a timer on a float variable.\nA timer will count the used float variable up or down using the delta time each tick.", "")]
    [NodeInfo("Value/Timer")]
    public class StartTimerNode : BaseSchematicNode
    {
        [EditorHelp("Timer Type", "Select the type of the timer:\n- Count Down: The float variable will be decreased.\n- Count Up: The floag variable will be increased.", "")]
        public TimerType type = TimerType.CountDown;

        [EditorHelp("Auto End", "Select if this timer will automatically stop:\n- None: The timer wont stop and will continue until stopped by a 'Stop Timer' node.\n- Fixed: The timer will stop at a fixed, defined time.\n- Relative: The timer will stop at a defined time relative to the current value. I.e. the defined time will be added to the current value of the used float variable.", "")]
        public TimerEndType endType = TimerEndType.None;

        [EditorInfo(separator = true)]
        [EditorHelp("End Time (s)", "The time in seconds the timer will end at.", "")]
        [EditorLayout("endType", TimerEndType.None, elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat endTime;

        [EditorInfo(separator = true, titleLabel = "Variable Settings", label = "Define the float variable that will be used for the timer.")]
        public SchematicVariable variable = new SchematicVariable();

        [EditorInfo(separator = true)]
        [EditorHelp("Set Start Time", "Store a value into the float variable before starting the timer.\nIf disabled, the current value of the float variable will be used.", "")]
        public bool setStartTime = false;

        [EditorInfo(separator = true)]
        [EditorHelp("Start Time (s)", "The start time in seconds the timer will be set to.", "")]
        [EditorLayout("setStartTime", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat startTime;

        public StartTimerNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // Both values are computed once, outside the loop, so every handler receives the same
            // end and start values. When setStartTime is off, _start stays 0 and is never written.
            float _end = endType == TimerEndType.None ? 0 : endTime.GetValue(schematic);
            float _start = setStartTime ? startTime.GetValue(schematic) : 0;

            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
                if (setStartTime)
                {
                    // This must run before StartTimer, so the timer starts from the new value
                    // instead of the variable's previous one.
                    handlers[i].Set(key, _start);
                }
                // The timer type, end type and end value are the same for all handlers. Only the
                // handler changes from one iteration to the next.
                handlers[i].StartTimer(type, key, endType, _end);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The enum name comes first, for example "CountDown: <variable>". With an end type
            // set, ", end at <end time>" is added, and " (relative)" is added only for Relative.
            // With None, only the type and variable are shown.
            return type.ToString() + ": " + variable.ToString() + (endType == TimerEndType.None ? "" : ", end at " + endTime.ToString() + (TimerEndType.Relative == endType ? " (relative)" : ""));
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
