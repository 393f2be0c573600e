/*
 * A schematic node that finds an image by GUI layer and ID through Maki.GUI and changes its
 * bounds, its position or its size. Each change is applied either at once or as a fade with the
 * chosen interpolation. If no image is found, nothing changes. The optional wait uses the same
 * clamped time, and then the schematic continues at next.
 */
namespace Makinom.Schematics.Nodes
{
    using UnityEngine;

    [EditorHelp ("Change Image Bounds", "Changes the position and size of an image.\nImages are displayed on a GUI layer before the GUI boxes of the layer.\nYou can access images later by referring to their ID - you can even access images created by other schematics.", "")]
    [NodeInfo ("UI/Image")]
    public class ChangeImageBoundsNode : BaseSchematicNode
    {
        [EditorHelp ("GUI Layer", "Select the GUI layer of the image.", "")]
        [EditorInfo (DataType.Layer)]
        public int layerID = 0;
        
        /// <summary>
        /// Together with layerID, selects the image through Maki.GUI.GetImage, so images from other
        /// schematics can be reached too.
        /// </summary>
        [EditorLimit (0)]
        [EditorHelp ("Image ID", "Set the ID of the image.\nAn image is identified and accessed by it's ID - the ID is valid for the selected layer.\nIf you show an image using the ID of another image, the other image will be replaced by the new one.\nYou can access images created by another schematic through their ID.", "")]
        public int id = 0;
        
        /// <summary>
        /// Position changes read only x and y, size changes read only width and height, and bounds
        /// changes use the whole rect.
        /// </summary>
        [EditorHelp ("Bounds", "Set the new position (X, Y) and size (W, H) of the image.", "")]
        [EditorInfo (separator = true)]
        public Rect bounds = new Rect (0f, 0f, 100f, 100f);
        
        [EditorHelp ("Change", "Select what will be changed:\n- Bounds: Position (X, Y) and size (W, H) will be changed.\n- Position: Only the position (X, Y) will be changed.\n- Sizie: Only the size (W, H) will be changed.", "")]
        public RectChangeType changeType = RectChangeType.Bounds;
        
        /// <summary>
        /// Switches every change type, including size changes, from setting at once to fading.
        /// </summary>
        [EditorHelp ("Fade Position", "Fade to the new position of the image.", "")]
        public bool fadePosition = false;
        
        [EditorLayout ("fadePosition", true)]
        [EditorHelp ("Time (s)", "The time in seconds used to fade.", "")]
        public SchematicFloat timeValue = new SchematicFloat (1f);
        
        /// <summary>
        /// Waits for the clamped time value.
        /// </summary>
        [EditorHelp ("Wait", "Wait until fading has finished before the next node is executed.", "")]
        public bool wait = false;
        
        [EditorLayout (endCheckGroup = true)]
        [EditorHelp ("Interpolation", "The interpolation used for fading.", "")]
        public EaseType interpolation = EaseType.Linear;

        public ChangeImageBoundsNode ()
            : base ()
        {
        }

        /// <summary>
        /// A stored plain "time" float replaces timeValue with a fixed SchematicFloat of that
        /// value.
        /// </summary>
        public override void SetData (DataObject data)
        {
            base.SetData (data);
            
            if (data.Contains <float> ("time"))
            {
                float time = 0f;
                data.Get <float> ("time", ref time);
                timeValue = new SchematicFloat (time);
            }
        }

        public override void Execute (Schematic schematic)
        {
            // Negative times are clamped, so a value of -1 becomes 0. A fade then has zero length
            // and a wait ends at once.
            float time = Mathf.Max (0f, timeValue.GetValue (schematic));
            
            // A missing image is not an error: the node skips the change and still continues.
            ImageFader image = Maki.GUI.GetImage (layerID, id);
            if (image != null)
            {
                if (changeType == RectChangeType.Bounds)
                {
                    if (fadePosition)
                    {
                        image.FadeToBounds (bounds, interpolation, time);
                    }
                    else
                    {
                        image.SetBounds (bounds);
                    }
                }
                else if (RectChangeType.Position == changeType)
                {
                    if (fadePosition)
                    {
                        image.FadeToPosition (bounds.x, bounds.y, interpolation, time);
                    }
                    else
                    {
                        image.SetPosition (bounds.x, bounds.y);
                    }
                }
                else if (RectChangeType.Size == changeType)
                {
                    if (fadePosition)
                    {
                        image.FadeToSize (bounds.width, bounds.height, interpolation, time);
                    }
                    else
                    {
                        image.SetSize (bounds.width, bounds.height);
                    }
                }
            }
            
            if (fadePosition && wait)
            {
                schematic.StartTime (time, next);
            }
            else
            {
                schematic.NodeFinished (next);
            }
        }
        
        public override string GetNodeDetails ()
        {
            // Gives a summary such as "<layer>: ID 3, Position <rect>, <time>s (wait)". The time
            // part appears only when fadePosition is on.
            return Maki.GUILayers.GetName (layerID) + ": ID " + id + ", " + changeType + " " + bounds + (fadePosition? ", " + timeValue + (wait? "s (wait)" : "s") : "");
        }
        
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
