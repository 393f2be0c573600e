/*
 * Casts a NavMesh raycast from NavMesh agents toward one target position. On a hit, it writes the
 * hit position into a Vector3 variable, and optionally the hit distance into a float variable and
 * the hit normal into a Vector3 variable. Success runs when any agent's ray hit something; Failed
 * runs otherwise, including when no agent was found. The target, keys and operators are evaluated
 * once per run. When the variable target is the agents' own object, every agent that hits writes
 * to its own variables; otherwise the first agent that hits writes to all handlers and the loop
 * stops.
 */
using UnityEngine;
using UnityEngine.AI;
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Store Nav Raycast", "Casts a NavMesh raycast between an agent and a target position and stores the hit obstacle position into a Vector3 variable.\n" +
                                     "If an obstacle was found, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreRaycastNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The end point of every raycast; it is evaluated once, so all agents cast toward the same
        /// position.
        /// </summary>
        [EditorInfo(titleLabel="Target")]
        public SchematicVector3 target = new SchematicVector3();
        
        /// <summary>
        /// Decides where the hit position goes and supplies its key; the distance and normal writes
        /// reuse the same handlers with their own keys.
        /// </summary>
        [EditorInfo(separator = true, titleLabel="Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        
        [EditorHelp("Operator",  "Defines how the variable will be changed:\n" +
                                 "- Add: Adds the value to the current value of the variable.\n" +
                                 "- Sub: Subtracts the value from the current value of the variable.\n" +
                                 "- Set: Sets the current variable value to the value.\n" +
                                 "- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n" +
                                 "- Min: A new vector created of the smallest values of the current value and the defined value.\n" +
                                 "- Max: A new vector created of the largest values of the current value and the defined value.\n" +
                                 "- Scale: Multiplies each component of the current value by the same component of the defined value.\n" +
                                 "- Project: Projects the current value using the defined value as 'onNormal'.\n" +
                                 "- Reflect: Reflects the current value using the defined value as 'inNormal.\n" +
                                 "More information on Vector3 operations can be found in the Unity documentation.")]
        [EditorInfo(separator = true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;
        
        /// <summary>
        /// Normalizes only the position result, after its operator is applied.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool vector3Normalize = false;
        
        /// <summary>
        /// Turns on the extra float write of hit.distance.
        /// </summary>
        [EditorHelp("Store Distance", "Store the distance of the hit obstacle into a float variable.\n" +
                                      "Uses the same variable origin as the stored position.")]
        [EditorInfo(separator = true, titleLabel="Store Distance")]
        public bool storeDistance = false;
        
        /// <summary>
        /// Read in Execute only when storeDistance is true.
        /// </summary>
        [EditorHelp("Distance Key", "Define the key of the variable used to store the distance.")]
        [EditorLayout("storeDistance", true, autoInit = true)]
        public SchematicString distanceKey;
        
        /// <summary>
        /// Applied to the distance, e.g. Add with a stored 2 and a hit at distance 4 leaves 6.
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
        [EditorLayout(endCheckGroup = true)]
        public FloatOperator distanceOperator = FloatOperator.Set;
        
        /// <summary>
        /// Turns on the extra Vector3 write of hit.normal.
        /// </summary>
        [EditorHelp("Store Normal", "Store the normal at the point of hit into a Vector3 variable.\n" +
                                    "Uses the same variable origin as the stored position.")]
        [EditorInfo(separator = true, titleLabel="Store Normal Value")]
        public bool storeNormal = false;
        
        /// <summary>
        /// Read in Execute only when storeNormal is true.
        /// </summary>
        [EditorHelp("Normal Key", "Define the key of the variable used to store the normal.")]
        [EditorLayout("storeNormal", true, autoInit = true)]
        public SchematicString normalKey;
        
        /// <summary>
        /// Independent of the position operator, so the position and the normal can be combined
        /// differently.
        /// </summary>
        [EditorHelp("Operator",  "Defines how the variable will be changed:\n" +
                                 "- Add: Adds the value to the current value of the variable.\n" +
                                 "- Sub: Subtracts the value from the current value of the variable.\n" +
                                 "- Set: Sets the current variable value to the value.\n" +
                                 "- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n" +
                                 "- Min: A new vector created of the smallest values of the current value and the defined value.\n" +
                                 "- Max: A new vector created of the largest values of the current value and the defined value.\n" +
                                 "- Scale: Multiplies each component of the current value by the same component of the defined value.\n" +
                                 "- Project: Projects the current value using the defined value as 'onNormal'.\n" +
                                 "- Reflect: Reflects the current value using the defined value as 'inNormal.\n" +
                                 "More information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator normalOperator = Vector3Operator.Set;
        
        /// <summary>
        /// Normalizes only the normal result, after normalOperator is applied.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorLayout(endCheckGroup = true)]
        public bool normalNormalize = false;
        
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

        public NavMeshStoreRaycastNode()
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
            string variKey = variable.key.GetValue(schematic);
            // When storing is off, the key stays an empty string and is never used, because the
            // writes below check the same flag.
            string distKey = storeDistance ? distanceKey.GetValue(schematic) : "";
            string normKey = storeNormal ? normalKey.GetValue(schematic) : "";
            
            // Example: an agent at (0,0,0) with the target at (10,0,0) and an edge at (4,0,0)
            // gives hit.position (4,0,0) and hit.distance 4.
            Vector3 pos = target.GetValue(schematic);
            List<NavMeshAgent> meshes = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            
            NavMeshHit hit = new NavMeshHit();
            
            for(int i = 0; i < meshes.Count; i++)
            {
                // Unity's NavMeshAgent.Raycast traces along the NavMesh from the agent's position
                // toward pos and returns true when the way is blocked before pos; an unblocked ray
                // counts as no hit for this agent.
                if(meshes[i].Raycast(pos, out hit))
                {
                    // One hit is enough for Success; the flag is never reset.
                    success = true;
                    
                    // In the own-object case, the loop continues, so each agent that hits stores
                    // its own results.
                    if(variable.IsSameObject(usedObject))
                    {
                        // An agent without an ObjectVariablesComponent on its object or children
                        // still counts as a success but writes nothing.
                        ObjectVariablesComponent objVars = meshes[i].GetComponentInChildren<ObjectVariablesComponent>();
                        
                        if (objVars != null)
                        {
                            // The writes happen in this order: position, then distance, then
                            // normal. Each write uses its own key, operator and normalize setting.
                            variable.ChangeVector3(schematic, objVars.Handler, variKey, hit.position, 
                                                   vector3Operator, vector3Normalize);
                            
                            // Guarded by the same flag that decided whether distKey was read.
                            if(storeDistance)
                            {
                                variable.ChangeFloat(schematic, objVars.Handler, distKey, hit.distance, distanceOperator);
                            }
                            
                            // Guarded by the same flag that decided whether normKey was read.
                            if(storeNormal)
                            {
                                variable.ChangeVector3(schematic, objVars.Handler, normKey, hit.normal, normalOperator, normalNormalize);
                            }
                        }
                    }
                    else
                    {
                        // Shared-target case: only this first hitting agent's results are written.
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);

                        // Every handler gets the same values, e.g. with Set and the hit above,
                        // each stores (4,0,0), plus 4 and the hit normal when those writes are
                        // enabled.
                        for (int o = 0; o < handlers.Count; o++)
                        {
                            variable.ChangeVector3(schematic, handlers[o], variKey, hit.position, 
                                vector3Operator, vector3Normalize);
                            
                            if(storeDistance)
                            {
                                variable.ChangeFloat(schematic, handlers[o], distKey, hit.distance, distanceOperator);
                            }
                            
                            if(storeNormal)
                            {
                                variable.ChangeVector3(schematic, handlers[o], normKey, hit.normal, normalOperator, normalNormalize);
                            }
                        }
                        
                        // The handler list is passed to the pool after use and is not read again.
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        // Stops the loop so later agents neither cast again nor overwrite the
                        // stored values.
                        break;
                    }
                }
            }
            
            // An empty agent list also ends in Failed, because success was never set.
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
            // Editor summary: the variable text, the operator name, the object text, then the
            // target after a comma.
            return variable.ToString() + " " + vector3Operator + " " + usedObject.ToString() + ", " + target.ToString();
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
