/*
 * Schematic node that removes the image with the given ID from the chosen GUI layer and then
 * passes control to the next node straight away; it never waits.
 */
namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Removes a GUI image.
    /// </summary>
    [EditorHelp("Remove Image", "Removes an image from the screen.\nImages are displayed on a GUI layer before the GUI boxes of the layer.\nYou can access images later by referring to their ID - you can even access images created by other schematics.", "")]
    [NodeInfo("UI/Image")]
    public class RemoveImageNode : BaseSchematicNode
    {
        /// <summary>
        /// The GUI layer ID.
        /// </summary>
        [EditorHelp("GUI Layer", "Select the GUI layer the image will be removed from.", "")]
        [EditorInfo(DataType.GUILayer)]
        public int layerID = 0;

        /// <summary>
        /// The ID of the image.
        /// </summary>
        [EditorHelp("Image ID", "Set the ID of the image.\nAn image is identified and accessed by it's ID - the ID is valid for the selected layer.\nIf you show an image using the ID of another image, the other image will be replaced by the new one.\nYou can access images created by another schematic through their ID.", "")]
        [EditorLimit(0, false)]
        public int id = 0;

        public override void Execute(Schematic schematic)
        {
            // The layer and ID pair identifies the image, and both are passed on unchanged; this
            // node makes no check of its own on whether such an image exists.
            Maki.GUI.RemoveImage(layerID, id);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Editor summary text, for example the layer's name followed by ": ID 3" when id is 3.
            return Maki.GUILayers.GetName(layerID) + ": ID " + id;
        }

        public override UnityEngine.Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.uiNodeColor;
            }
        }
    }
}
