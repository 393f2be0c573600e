using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// A node that creates an empty object.
    /// </summary>
    [EditorHelp("Create Empty Object", "Creates an empty game object.")]
    [NodeInfo("Game Object/Game Object")]
    public class CreateEmptyObjectNode : BaseSchematicNode
    {
        #region Fields

        /// <summary>
        /// The name of the game object.
        /// </summary>
        [EditorHelp("Object Name", "The name of the new game object.")]
        public SchematicString name = new SchematicString();
        /// <summary>
        /// The position the game object will be created at.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Position")]
        public SchematicVector3 position = new SchematicVector3();
        /// <summary>
        /// The rotation the game object will be created at.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Rotation")]
        public SchematicVector3 rotation = new SchematicVector3();
        /// <summary>
        /// The layer the game object will be set to.
        /// </summary>
        [EditorHelp("Layer", "The layer the game object will be set to.")]
        [EditorInfo(separator = true)]
        public SchematicFloat layer = new SchematicFloat();
        /// <summary>
        /// Should the new game object be set as selected?
        /// See <see cref="SelectableObject"/>.
        /// </summary>
        [EditorHelp("Select Object", "The new game object will be set as selected object.\nThis will add a 'SelectableObject' component to the game object.")]
        [EditorInfo(separator = true, titleLabel = "Use Object Settings")]
        public bool setSelected = false;
        /// <summary>
        /// Should the new game object be used to change selected data?
        /// See <see cref="SchematicSelectedDataChange"/>.
        /// </summary>
        [EditorHelp("Change Selected Data", "Use the new game object to change selected data.")]
        public bool changeSelectedData = false;
        /// <summary>
        /// Settings of the selected data change.
        /// See <see cref="SchematicSelectedDataChange"/>.
        /// </summary>
        [EditorLayout("changeSelectedData", true, endCheckGroup = true, autoInit = true)]
        public SchematicSelectedDataChange dataChange;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public CreateEmptyObjectNode()
        {

        }

        #endregion Constructors and Destructors

        #region Methods

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // dataChange: Converting old 'globalObjects' to new 'changeFoundObjects'
            if (data.Contains<bool>("globalObjects"))
            {
                data.Get<bool>("changeFoundObjects", ref changeSelectedData);

                dataChange = new SchematicSelectedDataChange();
                dataChange.SetData(data);
            }

            // dataChange: Using new 'changeFoundObjects'
            if (data.Contains<bool>("changeFoundObjects"))
            {
                data.Get<bool>("changeFoundObjects", ref changeSelectedData);

                if (changeSelectedData)
                {
                    dataChange = new SchematicSelectedDataChange();
                    dataChange.SetData(data.GetFile("objectChange"));
                }
            }
        }

        /// <summary>
        /// Executed when the node gets called, if data is valid.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var newObject = new GameObject(name.GetValue(schematic));
            newObject.transform.SetPositionAndRotation(position.GetValue(schematic), UnityEngine.Quaternion.Euler(rotation.GetValue(schematic)));
            newObject.layer = (int)layer.GetValue(schematic);

            if (setSelected)
            {
                Maki.Game.Interactions.Selected = newObject.AddComponent<SelectableObject>();
            }

            if (changeSelectedData)
            {
                if (dataChange.IsClear)
                {
                    dataChange.Change(null, schematic, true);
                }
                else
                {
                    dataChange.Change(newObject, schematic, true);
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Returns the node's details that will be displayed on the schematic node.
        /// </summary>
        public override string GetNodeDetails()
        {
            return name + ": " + position;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// The color of the editor window.
        /// </summary>
        public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        #endregion Properties
    }
}
