/*
 * Describes when a component may start based on variable conditions. It also controls whether that
 * check runs automatically on start or on enable, what happens to the game object when the
 * automatic check fails, and whether the check repeats after a delay. The fields are data only,
 * and their editor layout attributes nest them so each option shows only when the one before it
 * applies.
 */
using System;

namespace Makinom.Schematics
{
    public class ComponentConditionSetting : BaseData
    {
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public VariableCondition variableCondition;
        [EditorHelp("Check Variables", "Use variable conditions to determine if the component can start.", "")]
        public bool checkVariables = false;

        [EditorHelp("Auto Check", "Select if the condition should be checked automatically:" +
            "\n- None: Don't check automatically." +
            "\n- Start: The first time the game object is initialized (usually when the level has been loaded or the object has been spawned)." +
            "\n- Enable: Each time the game object is enabled (also when the level has been loaded or the object has been spawned).",
            "")]
        [EditorLayout("checkVariables", true)]
        public ConditionAutoCheckType autoCheckType = ConditionAutoCheckType.None;

        [EditorHelp("Auto Fail Action", "Select the action that will be performed if the automatic variable condition check fails:" +
            "\n- None: Nothing happens." +
            "\n- Disable: The game object will be disabled." +
            "\n- Destroy: The game object will be destroyed.",
            "")]
        [EditorLayout("autoCheckType", ConditionAutoCheckType.None, elseCheckGroup = true)]
        public MachineConditionFailType conditionFail = MachineConditionFailType.None;

        [EditorHelp("Repeat Check", "Repeat the variable condition check.", "")]
        [EditorLayout("conditionFail", MachineConditionFailType.None, elseCheckGroup = true)]
        public bool repeatCheck = false;
        [EditorHelp("Check Delay (s)", "The time in seconds before checking the variable conditions again.", "")]
        [EditorLimit(0f, false)]
        [EditorLayout("repeatCheck", true, endCheckGroup = true, endGroups = 3)]
        public float destroyCheckDelay = 1f;

        public ComponentConditionSetting()
        {

        }
    }
}
