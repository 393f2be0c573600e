/*
 * Asks the running schematic to store its current camera position for later use, then continues to
 * the next node; there is no failure path and no setting to configure.
 */
using Makinom;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores the camera's current position as the initial camera position of the schematic.
    /// This initial camera position can then be used at a later time to reset the camera.
    /// </summary>
    [EditorHelp("Store Initial Camera Position", "Stores the camera's current position, rotation and field of view as initial camera position of the schematic."
        + "\nYou can use the 'Initial Camera Position' to reset or fade the camera to the stored position.", "")]
    [NodeInfo("Game Object/Camera")]
    public class StoreInitialCameraPositionNode : BaseSchematicNode
    {
		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
            // Storing happens at the moment this node executes, so the camera placement at that
            // point is what later reuse of the stored position returns to.
            schematic.StoreCameraPosition();
            
            schematic.NodeFinished(next);
		}

        /// <summary>
        /// Gets the color of the node in the editor.
        /// </summary>
        /// <value>The editor color.</value>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
