using System.Collections.Generic;
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Change Sorting Layer", "Changes a renderer's sorting layer ID, name or order.")]
    [NodeInfo("Game Object/Renderer")]
    public class ChangeSortingLayerNode : BaseSchematicNode
    {
        #region Fields

        /// <summary>
        /// Should the renderer's sorting layer be changed?
        /// </summary>
        [EditorHelp("Change Sorting Layer", "Change the renderer's sorting layer.")]
        [EditorInfo(titleLabel = "Sorting Layer")]
        public bool changeLayer = true;
        [EditorHelp("Change Layer Name", "Change the renderer's sorting layer name.\nIf disabled, the renderer's sorting layer ID will be changed.")]
        [EditorLayout("changeLayer", true)]
        public bool changeName = false;
        [EditorHelp("Layer ID", "The layer ID that will be used.")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public SchematicFloat layerID = new SchematicFloat();
        [EditorHelp("Layer Name", "The name that will be used.")]
        [EditorLayout("changeName", true, autoInit = true)]
        public SchematicString layerName;
        [EditorHelp("Change Sorting Order", "Change the renderer's order within a sorting layer.")]
        [EditorInfo(separator = true, titleLabel = "Sorting Order")]
        public bool changeOrder = false;
        [EditorHelp("Sorting Order", "The sorting order that will be used.")]
        [EditorLayout("changeOrder", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat order;
        /// <summary>
        /// The selection of game objects that will be used.
        /// See <see cref="SchematicObjectSelection"/>.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// The scope the renderer will be searched in.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of renderers that will be used:\n- Single: A single renderer attached to the game object.\n- In Children: A single renderer attached to the game object or any child object.\n- In Parent: A single renderer attached to the game object or any parent object.\n- From Root: A single renderer attached to the game object's root or any child object (from the root).\n- All: All renderers attached to the game object.\n- All In Children: All renderers attached to the game object and child objects.\n- All In Parent: All renderers attached to the game object and parent objects.\n- All From Root: All renderers attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;
        /// <summary>
        /// The time to wait between changing two game objects (if the time is greater than 0).
        /// See <see cref="SchematicFloat"/>.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\nOnly used if greater than 0 and more than one game object will be changed.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();
        /// <summary>
        /// Should this node wait until changing all game objects are done until the next node will get executed?
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all game objects to change before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;
        /// <summary>
        /// Current index of the lists (used when waiting between game objects setting changed).
        /// </summary>
        private int index = 0;
        /// <summary>
        /// List of game objects that will be changed.
        /// </summary>
        private List<GameObject> list;
        /// <summary>
        /// Temporary copy of time to wait between (used when waiting between game objects setting changed).
        /// </summary>
        private float tmpTimeBetween = 0f;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public ChangeSortingLayerNode()
        {
        }

        #endregion Constructors and Destructors


        #region Methods

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Converting old 'timeBetween' to 'timeBetweenValue'
            if (data.Contains<float>("timeBetween"))
            {
                float oldTimeBetween = 0;
                data.Get<float>("timeBetween", ref oldTimeBetween);
                timeBetweenValue = new SchematicFloat(oldTimeBetween);
            }
            // Converting old 'useObject' to 'usedObject'
            if (data.Contains<DataObject>("useObject"))
            {
                usedObject.SetData(data.GetFile("useObject"));
            }
        }

        /// <summary>
        /// Executed when the node gets called, if data is valid.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (list != null)
            {
                Maki.Pooling.GameObjectLists.Add(list);
            }
            list = usedObject.GetObjects(schematic);
            index = 0;

            if (list.Count > 0)
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                Continue(schematic);

                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic)
        {
            if (list[index] != null)
            {
                if (ComponentHelper.IsSingleScope(scope))
                {
                    ChangeRenderer(ComponentHelper.GetSingle<Renderer>(list[index], scope), schematic);
                }
                else
                {
                    var components = ComponentHelper.GetAll<Renderer>(list[index], scope);
                    if (components != null)
                    {
                        for (int i = 0; i < components.Length; i++)
                        {
                            ChangeRenderer(components[i], schematic);
                        }
                    }
                }
            }

            index++;
            if (index < list.Count)
            {
                if (tmpTimeBetween > 0f)
                {
                    schematic.StartContinue(tmpTimeBetween, this);
                }
                else
                {
                    Continue(schematic);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                index = 0;

                if (waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
        }

        private void ChangeRenderer(Renderer renderer, Schematic schematic)
        {
            if (renderer != null)
            {
                if (changeLayer)
                {
                    if (changeName)
                    {
                        renderer.sortingLayerName = layerName.GetValue(schematic);
                    }
                    else
                    {
                        renderer.sortingLayerID = (int)layerID.GetValue(schematic);
                    }
                }

                if (changeOrder)
                {
                    renderer.sortingOrder = (int)order.GetValue(schematic);
                }
            }
        }

        /// <summary>
        /// Returns the node's details that will be displayed on the schematic node.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject + (changeLayer ? (": Layer " + ((changeName) ? layerName + "" : layerID + "")) : "") + (changeOrder ? ": Order " + order : "");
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
