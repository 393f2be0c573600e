/*
 * Applies one traversal cost to one NavMesh area index on every agent found through the object
 * selection and scope. It then always continues to the next node. Layer and cost are evaluated
 * once per run, so all agents receive the same pair of values.
 */
using UnityEngine;
using UnityEngine.AI;
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Area Cost", "Changes the cost for traversing over areas of a particular type for a NavMesh agent.", "")]
    [NodeInfo("Movement/NavMesh")]
    public class NavMeshAreaCostNode : BaseSchematicNode
    {
        /// <summary>
        /// Evaluated as a float and truncated when used, so 3.9 selects area index 3 and -0.5
        /// selects index 0.
        /// </summary>
        [EditorHelp("Layer Index", "The layer index that will be used.\n" +
                                   "Will be converted to an integer.")]
        public SchematicFloat layer = new SchematicFloat();

        [EditorHelp("Cost", "The cost the area will be set to.")]
        [EditorInfo(separator = true)]
        public SchematicFloat cost = new SchematicFloat();
        
        /// <summary>
        /// Supplies the game object that agents are searched on, together with the scope below.
        /// </summary>
        [EditorInfo(separator = true, titleLabel="Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
                             "- Single: A single agent attached to the game object.\n" +
                             "- In Children: A single agent attached to the game object or any child object.\n" +
                             "- In Parent: A single agent attached to the game object or any parent object.\n" +
                             "- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
                             "- All: All agents attached to the game object.\n" +
                             "- All In Children: All agents attached to the game object and child objects.\n" +
                             "- All In Parent: All agents attached to the game object and parent objects.\n" +
                             "- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public NavMeshAreaCostNode()
        {
        }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // The object selection is loaded from the 'moveObject' entry only when the data
            // contains one; without that entry this step does nothing.
            if (data.Contains<DataObject>("moveObject"))
            {
                usedObject.SetData(data.GetFile("moveObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            // The C# cast truncates toward zero, e.g. 2.7 becomes area index 2.
            int useLayer = (int)layer.GetValue(schematic);
            float useCost = cost.GetValue(schematic);
            
            // The scope decides whether one agent or several are returned; when no agent is found
            // the loop below runs zero times.
            List<NavMeshAgent> meshes = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            
            for(int i = 0; i < meshes.Count; i++)
            {
                // Unity's SetAreaCost changes the cost for this agent only, so agents outside the
                // selection keep their own costs.
                meshes[i].SetAreaCost(useLayer, useCost);
            }
            
            // There is no failure path: the next node runs even when no agent was found.
            schematic.NodeFinished(next);
        }
        
        public override string GetNodeDetails()
        {
            // Editor summary, e.g. "<object>: Layer <layer>, Cost <cost>", built from each field's
            // own text.
            return usedObject.ToString() + ": Layer " + layer.ToString() + ", Cost " + cost.ToString();
        }

		/// <summary>
		/// Draws the node with the shared movement node colour, as the other NavMesh nodes shown
		/// here do.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}        
    }
}
