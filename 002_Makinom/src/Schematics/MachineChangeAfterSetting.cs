/*
 * Optionally sets variables once a machine has finished, passing the call data through to the
 * configured variable setter.
 */
namespace Makinom.Schematics
{
    public class MachineChangeAfterSetting : BaseData
    {
        [EditorHelp("Set Variables", "Set variables after the machine finished executing.", "")]
        public bool setVariables = false;
        [EditorLayout("setVariables", true, endCheckGroup = true, autoInit = true)]
        public VariableSetter variableSetter;

        public MachineChangeAfterSetting()
        {

        }

        /// <summary>
        /// Does nothing unless setVariables is on. Otherwise it hands the call to variableSetter,
        /// which the layout auto-creates once the option is enabled.
        /// </summary>
        public void SetVariables(DataCall call)
        {
            if (setVariables)
            {
                variableSetter.SetVariables(call);
            }
        }
    }
}
