using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Change Radius", "Changes the radius of a game object.\nAdds a 'Radius' component if none is added yet.\nThe radius is e.g. used when using 'Move To Interaction' to determine the movement destination.")]
    [NodeInfo(new string[] { "Game Object/Game Object", "Base" })]
    public class ChangeRadiusNode : BaseSchematicNode
    {
        #region Fields

        [EditorHelp("Reset", "Resets the game object's radius to it's original value.\nIf the 'Radius' component was attached and set up previously, it resets to that value.\nIf the 'Radius' component was attached through a schematic, it'll remove the component.")]
        public bool reset = false;

        /// <summary>
        /// The radius value that will be set.
        /// See <see cref="SchematicFloat"/>.
        /// </summary>
        [EditorHelp("Radius", "Define the radius of the game object.")]
        [EditorLayout("reset", false, endCheckGroup = true)]
        public SchematicFloat radius = new SchematicFloat();

        /// <summary>
        /// The selection of game objects that will be used.
        /// See <see cref="SchematicObjectSelection"/>.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public ChangeRadiusNode()
        {

        }

        #endregion Constructors and Destructors

        #region Methods

        /// <summary>
        /// Executed when the node gets called, if data is valid.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            float setRadius = radius.GetValue(schematic);
            var list = usedObject.GetObjects(schematic);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    RadiusComponent radiusComponent = list[i].GetComponent<RadiusComponent>();

                    if (reset)
                    {
                        if (radiusComponent != null)
                        {
                            radiusComponent.ResetRadius();
                        }
                    }
                    else
                    {
                        if (radiusComponent == null)
                        {
                            radiusComponent = list[i].AddComponent<RadiusComponent>();
                            radiusComponent.SchematicAdded = true;
                        }
                        radiusComponent.Radius = setRadius;
                    }
                }
            }

            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Returns the node's details that will be displayed on the schematic node.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject + (reset ? ": Reset" : (": " + radius));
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
