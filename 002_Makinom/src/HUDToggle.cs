namespace Makinom
{
    /// <summary>
    ///     <see cref="HUDToggle"/> is a node which allows to toggle a <see cref="HUDSetting"/> (hiding and showing a HUD).
    /// </summary>
    public class HUDToggle : BaseData
    {
        /// <summary>
        ///     The HUD that will be toggled.
        /// </summary>
        [EditorHelpAttribute("HUD", "Select the HUD that will be toggled.", "")]
        [EditorInfo(DataType.HUDSettingField)]
        public int hudID = 0;

        /// <summary>
        ///     The toggle type - i.e. what should be done with the HUD.
        /// </summary>
        [EditorHelpAttribute("Toggle", "Select how the HUD will be toggled:\n- Toggle: The current toggle state will be reversed (i.e. on to off, off to on).\n- On: The HUD will be toggled on.\n- Off: The HUD will be toggled off.", "")]
        public ToggleType type = ToggleType.Toggle;

        /// <summary>
        ///     The <see cref="HUDSetting"/> that will be toggled.
        /// </summary>
        private HUDSetting hud = null;

        /// <summary>
        ///     Use this node.
        /// </summary>
        public void Use()
        {
            if (this.hud == null)
            {
                this.hud = Maki.HUDs.Get(this.hudID);
            }

            if (this.type == ToggleType.Toggle)
            {
                this.hud.Toggle = !this.hud.Toggle;
            }
            else if (ToggleType.On == this.type)
            {
                this.hud.Toggle = true;
            }
            else if (ToggleType.Off == this.type)
            {
                this.hud.Toggle = false;
            }
        }

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return Maki.HUDs.GetName(this.hudID) + " " + this.type.ToString();
        }
    }
}
