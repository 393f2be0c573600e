/*
 * Converts a position between world, terrain, alpha map and height map space, using a selected
 * terrain, and combines the result into a Vector3 variable. The variable key is read once. When
 * the variable points at the same objects as the terrain selection, each object with a Terrain
 * converts the position with its own terrain and changes its own object variables. Otherwise the
 * first Terrain found on the selection converts the position once, and that result goes to every
 * variable handler the variable setting returns. In both cases the Vector3 operator and optional
 * normalising are applied through variable.ChangeVector3. The node always goes on to next.
 */
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Transform Terrain Space", "Transforms a position to or from terrain space and stores the result into a Vector3 variable.\nThe position can be defined and transformed to world space, terrain space, alpha map or height map position.", "")]
	[NodeInfo("Game Object/Terrain")]
	public class TransformTerrainSpaceNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();

		[EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
		[EditorInfo(separator = true)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool normalize = false;

		[EditorInfo(titleLabel="Terrain Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Target Position Type", "Select the type the position will be transformed to:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
		[EditorInfo(separator=true)]
		public TerrainPositionType targetType = TerrainPositionType.TerrainSpace;
		[EditorHelp("Force Into Bounds", "Force the position to be within the terrain's space.\nIf a position is outside of terrain space, it will be locked onto the nearest edge.", "")]
		public bool forceIntoBounds = false;

		[EditorHelp("Source Position Type", "Select the type the position is defined in:\n- World Space: A position in world space.\n- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
		[EditorInfo(titleLabel="Source Position", separator=true)]
		public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;

		[EditorInfo(separator=true)]
		public SchematicVector3 position = new SchematicVector3();

		public TransformTerrainSpaceNode()
		{ }

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data.Contains<DataObject>("terrainObject"))
				usedObject.SetData(data.GetFile("terrainObject"));
		}

		public override void Execute(Schematic schematic)
		{
			// The key is read once and used for every target.
			string varFrom = variable.key.GetValue(schematic);
			Vector3 pos = position.GetValue(schematic);

			// Same objects: each terrain converts with its own size and position, so results can
			// differ per object.
			if(variable.IsSameObject(usedObject))
			{
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for(int i=0; i < objects.Count; i++)
				{
					if(objects[i] != null)
					{
						Terrain terrain = objects[i].GetComponent<Terrain>();
						if(terrain != null)
						{
							// Looked up in the object's children as well. An object with a Terrain
							// but without this component is skipped.
							ObjectVariablesComponent vars = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if(vars != null)
								variable.ChangeVector3(schematic, vars.Handler, varFrom, VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, targetType, forceIntoBounds), vector3Operator, normalize);
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			}
			else
			{
				// Only the first Terrain found, searching the selection's children too, is used.
				// With none, no variable changes.
				Terrain terrain = usedObject.GetFirstComponent<Terrain>(schematic, ComponentScopeSingle.InChildren);
				if(terrain != null)
				{
					Vector3 pos2 = VectorHelper.TransformTerrainSpace(pos, terrain, sourceType, targetType, forceIntoBounds);

					// Every handler gets the same converted pos2. The handler list then goes to
					// its pooling collection.
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for(int i = 0; i < handlers.Count; i++)
						variable.ChangeVector3(schematic, handlers[i], varFrom, pos2, vector3Operator, normalize);
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + position;
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
