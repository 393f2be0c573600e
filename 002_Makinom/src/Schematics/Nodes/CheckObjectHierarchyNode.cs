using Makinom;
using Makinom.Schematics;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// A node that checks a game object's hierarchy for parent or child object(s).
    /// </summary>
    [EditorHelp("Check Object Hierarchy", "Checks if a game object has a parent or child object (or both).\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
    public class CheckObjectHierarchyNode : BaseSchematicCheckNode
    {
        #region Fields

        /// <summary>
        /// The type of the hierarchy check that will be done (parent, child or parent and child).
        /// </summary>
        [EditorHelp("Check", "Select what will be checked for:\n- Parent: The game object must have a parent object.\n- Child: The game object must have a child object.\n- Parent And Child: The game object must have a parent object and a child object.")]
        public HierarchyCheckType checkType = HierarchyCheckType.Parent;
        /// <summary>
        /// The selection of game objects that will be used.
        /// See <see cref="SchematicObjectSelection"/>.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Should all or just one of the game objects pass the check?
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the game object's checks must be valid.")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
        public Needed needed = Needed.WhenAny;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public CheckObjectHierarchyNode()
        {
        }

        #endregion Constructors and Destructors

        #region Methods

        /// <summary>
        /// Executed when the node gets called, if data is valid.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            if (Check(list))
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        private bool Check(List<GameObject> list)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (Check(list[i].transform))
                        {
                            if (Needed.WhenAny == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.WhenAll)
                        {
                            return false;
                        }
                    }
                }
                if (needed == Needed.WhenAll)
                {
                    return true;
                }
            }
            return false;
        }

        private bool Check(UnityEngine.Transform transform)
        {
            if (checkType == HierarchyCheckType.Parent)
            {
                return transform.parent != null;
            }
            else if (HierarchyCheckType.Child == checkType)
            {
                return transform.childCount > 0;
            }
            else if (HierarchyCheckType.ParentAndChild == checkType)
            {
                return transform.parent != null && transform.childCount > 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the node's details that will be displayed on the schematic node.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject + (": " + checkType.ToString());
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
