/*
 * A schematic node that hands its colour settings to Maki.ScreenFader, flashing or fading the
 * screen. If wait is on, the schematic continues after the settings' time has passed; otherwise it
 * continues at once.
 */
namespace Makinom.Schematics.Nodes
{
    using UnityEngine;

    [EditorHelp ("Fade Screen", "Fades the screen.", "")]
    [NodeInfo ("Animation + Audio/Fade", "UI")]
    public class FadeScreenNode : BaseSchematicNode
    {
        [EditorHelp ("Wait", "Wait until fading has finished before the next node is executed.", "")]
        public bool wait = false;

        [EditorHelp ("Flash Screen", "The screen will be flashed, not faded - i.e. half of the time is used to fade to the set color values, half of the time to fade back.", "")]
        public bool flash = false;
        
        [EditorInfo (separator = true)]
        public FadeColorSettings color = new FadeColorSettings ();
        
        public FadeScreenNode ()
        {
        }
        
        public override void Execute (Schematic schematic)
        {
            // Flash and fade take the same settings. The flag only chooses which fader call runs.
            if (flash)
            {
                Maki.ScreenFader.FlashScreen (color);
            }
            else
            {
                Maki.ScreenFader.FadeScreen (color);
            }
            // Flash and fade both wait for color.time, because a flash spends its whole time going
            // to the colour and back.
            if (wait)
            {
                schematic.StartTime (color.time, next);
            }
            else
            {
                schematic.NodeFinished (next);
            }
        }
        
        public override string GetNodeDetails ()
        {
            // Gives a summary such as "Flash 1s (wait)", made from the flash prefix, the fade time
            // and the wait suffix.
            return (flash? "Flash " : "") + color.time + (wait? "s (wait)" : "s");
        }
        
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
