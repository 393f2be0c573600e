/*
 * Reads the NavMesh area cost for one area index from agents and writes it into a float variable
 * with the chosen operator. Execute takes one of two paths. When the variable target is the same
 * object as the agent source, each agent writes into the variables on its own object. Otherwise
 * the cost from the first agent found is written to every handler that the variable settings
 * return. Either way the node continues to next and has no failure branch.
 */
using UnityEngine;
using UnityEngine.AI;
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Store Area Cost", "Stores the cost for path calculation when crossing area of a particular type into a float variable.", "")]
    [NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreAreaCostNode : BaseSchematicNode
    {
        /// <summary>
        /// Decides where the value is written and supplies the variable key.
        /// </summary>
        [EditorInfo(titleLabel="Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        
        /// <summary>
        /// Set, the default, replaces the variable with the cost; the other operators combine the
        /// current value with it.
        /// </summary>
        [EditorHelp("Operator",  "Defines how the variable will be changed:\n" +
                                 "- Add: Adds the value to the current value of the variable.\n" +
                                 "- Sub: Subtracts the value from the current value of the variable.\n" +
                                 "- Multiply: Multiplies the current value of the variable with the value.\n" +
                                 "- Divide: Divides the current value of the variable by the value.\n" +
                                 "- Modulo: Uses the modulo operator, current value of the variable % the value.\n" +
                                 "- Power Of: The current variable value to the power of the value.\n" +
                                 "- Log: The current variable value is used in a logarithmic calculation with the value as base.\n" +
                                 "- Set: Sets the current variable value to the value.")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;

        /// <summary>
        /// Truncated to an int before use, e.g. 4.8 reads area index 4.
        /// </summary>
        [EditorHelp("Layer Index", "The layer index that will be used.\n" +
                                   "Will be converted to an integer.")]
        [EditorInfo(separator = true)]
        public SchematicFloat layer = new SchematicFloat();
        
        [EditorInfo(separator = true, titleLabel="Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        /// <summary>
        /// Limited to the single-agent scopes of ComponentScopeSingle.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of the collider that will be used:\n" +
                             "- In Object: A collider attached to the game object.\n" +
                             "- In Children: A collider attached to the game object or any child object.\n" +
                             "- In Parent: A collider attached to the game object or any parent object.\n" +
                             "- From Root: A collider attached to the game object's root or any child object (from the root).")]
        public ComponentScopeSingle scope = ComponentScopeSingle.InObject;

        public NavMeshStoreAreaCostNode()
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
            // The key is evaluated once and reused for every write in both branches.
            string variKey = variable.key.GetValue(schematic);
            
            // True when the variable settings point at the same object as usedObject; in that case
            // each agent stores its own cost instead of one shared value.
            if(variable.IsSameObject(usedObject))
            {
                List<NavMeshAgent> meshes = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
                
                for(int i = 0; i < meshes.Count; i++)
                {
                    // Variables are looked up on the agent's object or its children; an agent
                    // without an ObjectVariablesComponent is skipped and writes nothing.
                    ObjectVariablesComponent objVars = meshes[i].GetComponentInChildren<ObjectVariablesComponent>();
                    
                    if (objVars != null)
                    {
                        // In this branch the layer is evaluated again for each agent.
                        int useLayer = (int)layer.GetValue(schematic);
                        
                        variable.ChangeFloat(schematic, objVars.Handler, variKey, meshes[i].GetAreaCost(useLayer), floatOperator);
                    }
                }
            }
            else
            {
                // Only the first agent counts here; when none is found, nothing is written.
                NavMeshAgent mesh = usedObject.GetFirstComponent<NavMeshAgent>(schematic, scope);
                
                if(mesh != null)
                {
                    int useLayer = (int)layer.GetValue(schematic);
                    float cost = mesh.GetAreaCost(useLayer);
                    
                    // Every handler receives the same cost, e.g. with Add, handlers holding 1 and
                    // 2 and a cost of 3 end at 4 and 5.
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);

                    for (int o = 0; o < handlers.Count; o++)
                    {
                        variable.ChangeFloat(schematic, handlers[o], variKey, cost, floatOperator);
                    }
                    
                    // The handler list is passed to the pool after use and is not read after this
                    // point.
                    Maki.Pooling.VariableHandlerLists.Add(handlers);
                }
            }
            
            schematic.NodeFinished(next);
        }
        
        public override string GetNodeDetails()
        {
            // Editor summary: the variable text, the operator name, then the object text.
            return variable.ToString() + " " + floatOperator + " " + usedObject.ToString();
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
