/*
 * Assigns the schematic's camera from a Camera component found through a configurable object
 * selection and search scope, then passes control on to the next node. SetData loads the
 * 'cameraObject' entry into usedObject when it is present. Execute resolves the component anew
 * each time it runs, and the editor details show the selection.
 */
using Makinom;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Sets the camera of the schematic.
    /// </summary>
    [EditorHelp("Set Schematic Camera", "Sets the camera used by the schematic ('Camera' object selection).", "")]
    [NodeInfo(new string[] { "Game Object/Camera", "Machine" })]
    public class SetSchematicCameraNode : BaseSchematicNode
    {
        /// <summary>
        /// The game object the camera component is searched on.
        /// </summary>
        [EditorInfo(titleLabel = "Camera Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Scope of camera search.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of the camera component that will be used:"
            + "\n- In Object: A component attached to the game object."
            + "\n- In Children: A component attached to the game object or any child object."
            + "\n- In Parent: A component attached to the game object or any parent object."
            + "\n- From Root: A component attached to the game object's root or any child object (from the root).", "")]
        [EditorLayout(endCheckGroup = true)]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;


        // Base settings load first. The 'cameraObject' sub-data, if present, replaces the
        // selection's settings; otherwise the defaults stay.
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            
            
            if (data.Contains<DataObject>("cameraObject"))
            {
                usedObject.SetData(data.GetFile("cameraObject"));
            }
        }
        
		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
            // Only the first matching Camera is used. componentScope decides whether the object,
            // its children, its parents or its root's hierarchy is searched.
            schematic.SetCamera(usedObject.GetFirstComponent<Camera>(schematic, componentScope));

            // Continues on next whether or not a camera was found, since this node has no failure
            // path.
            schematic.NodeFinished(next);
		}

        /// <summary>
        /// Gets a small info string that is shown behind the node name in the editor.
        /// </summary>
        /// <returns>The node details.</returns>
        public override string GetNodeDetails()
        {
            // The selection's text is the node's summary in the editor.
            return usedObject.ToString();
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
