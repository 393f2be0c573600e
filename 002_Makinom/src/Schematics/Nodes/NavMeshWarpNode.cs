/*
 * Teleports NavMesh agents to one target position with Warp. It branches to Success when at least
 * one agent was warped and to Failed otherwise. Agents come from the object selection and scope,
 * and the target is evaluated once, so every agent gets the same position.
 */
using UnityEngine;
using UnityEngine.AI;
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Warp", "Warps a NavMesh agent to the defined position.\n" +
                                "If it was successful, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/NavMesh")]
    public class NavMeshWarpNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The destination for every selected agent.
        /// </summary>
        [EditorInfo(titleLabel="Target Position")]
        public SchematicVector3 target = new SchematicVector3();
        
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
        
        public NavMeshWarpNode()
        {
        }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // The object selection is reloaded only when the data holds a 'moveObject' entry.
            if (data.Contains<DataObject>("moveObject"))
            {
                usedObject.SetData(data.GetFile("moveObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            bool success = false;
            // Evaluated once before the loop and shared by all agents.
            Vector3 pos = target.GetValue(schematic);
            // An empty list skips the loop and leads to Failed.
            List<NavMeshAgent> meshes = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            
            for(int i = 0; i < meshes.Count; i++)
            {
                // Warp returns whether the move succeeded; the loop keeps going after a failure,
                // so every agent is tried. Example: with two agents where the first fails and the
                // second succeeds, the result is Success.
                if(meshes[i].Warp(pos))
                {
                    success = true;
                }
            }
            
            // A single successful warp is enough; the other agents do not all need to succeed.
            if(success)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Editor summary: the object text, a colon, then the target text.
            return usedObject.ToString() + ": " + target.ToString();
        }
        
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
    }
}
