/*
 * Tests the remaining path distance of NavMesh agents against a configured value check and
 * branches to Success or Failed. Execute collects agents through the object selection and scope,
 * and DoCheck evaluates them under the All or One rule. The result picks next or nextFail. No
 * agent state is changed.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Remaining Distance", "Checks the remaining distance to the destination of a NavMesh agent.\n" +
                                              "If the check was valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/NavMesh", "Check/Movement")]
    public class NavMeshRemainingDistanceNode : BaseSchematicCheckNode
    {
        [EditorInfo(titleLabel="Object")]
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
        
        /// <summary>
        /// All needs every non-null agent to pass; One needs at least one to pass.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the objects must match the defined check.")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
        public Needed needed = Needed.All;
        
        [EditorHelp("Check Type", "The check is valid if the distance is equal, not equal, less or greater than the defined value.\n" +
                                  "Range inclusive checks if the current distance is between two defined values, including the values.\n" +
                                  "Range exclusive checks if the current distance is between two defined values, excluding the values.\n" +
                                  "Approximately checks if the current distance is similar to the defined value.")]
        [EditorInfo(separator = true, titleLabel="Check")]
        public SchematicValueCheck check = new SchematicValueCheck();

        public NavMeshRemainingDistanceNode()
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

            check.UpgradeSchematicFloat(data, "checkType", "value", "value2");
        }

        public override void Execute(Schematic schematic)
        {
            // The agent list is built fresh on each run and handed straight to DoCheck.
            if(DoCheck(usedObject.GetAllComponents<NavMeshAgent>(schematic, scope), schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }
        
        /// <summary>
        /// Null entries are skipped. Under One, the first passing agent returns true at once; under
        /// All, the first failing agent returns false at once. Example with the check 'less than
        /// 5': distances 3 and 8 give true for One, which stops at 3, and false for All, which
        /// stops at 8.
        /// </summary>
        private bool DoCheck(List<NavMeshAgent> list, Schematic schematic)
        {
            if(list.Count > 0)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    if(list[i] != null)
                    {
                        // remainingDistance is Unity's distance left along the agent's current
                        // path; it is compared by the configured check.
                        if(check.Check(list[i].remainingDistance, schematic))
                        {
                            // A pass under All only moves on to the next agent.
                            if(Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else if(needed == Needed.All)
                        {
                            return false;
                        }
                    }
                }
                
                // Reaching here under All means no non-null agent failed; a list holding only null
                // entries also ends here and returns true.
                if(needed == Needed.All)
                {
                    return true;
                }
            }
            
            // Reached for an empty list under either rule, and under One when no agent passed.
            return false;
        }
        
        public override string GetNodeDetails()
        {
            // Editor summary: the object text, a colon, then the check's own text.
            return usedObject.ToString() + ": " + check.ToString();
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
