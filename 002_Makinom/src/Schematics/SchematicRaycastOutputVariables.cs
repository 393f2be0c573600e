/*
 * Copies values from a raycast hit into schematic variables. Each value has a store flag, a
 * variable key, an operator and, for vectors, a normalize option. Hit point, distance and normal
 * are stored for any hit; centroid and fraction only when hit.is2D is true; and barycentric coord,
 * lightmap coord, both texture coords and triangle index only when it is false, so flags for the
 * other kind of hit are skipped without notice. The three store methods write to one handler, to
 * the variable lists of several handlers, or through a variable origin set whose handler list is
 * returned to a pool afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Schematics
{
    /// <summary>
    /// Defines variables that store raycast output values.
    /// </summary>

    public class SchematicRaycastOutputVariables : BaseData
    {
        /// <summary>
        /// Every value below follows this pattern. Its flag decides whether the key is resolved at
        /// all and whether the value is written.
        /// </summary>
        [EditorHelp("Store Hit Point", "Store the hit point into a Vector3 variable.")]
        [EditorInfo("Store Hit Point", "Optionally store the hit point into a Vector3 variable.", "")]
        public bool storeHitPoint = false;

        /// <summary>
        /// The key is resolved with GetValue(schematic) at store time rather than held as a fixed
        /// name.
        /// </summary>
        [EditorHelp("Hit Point Key", "Define the key of the variable used to store the hit point.")]
        [EditorLayout("storeHitPoint", true, autoInit = true)]
        public SchematicString hitPointKey;

        /// <summary>
        /// Despite its general name, this operator and vector3Normalize apply only to the hit
        /// point. The normal and every coordinate value have their own operator and normalize flag.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        [EditorInfo(separator = true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        /// <summary>
        /// Normalizing happens after the operator. With Add, a current value of (1, 0, 0) plus a
        /// hit point of (1, 0, 0) gives (2, 0, 0), which is then stored as (1, 0, 0).
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool vector3Normalize = false;

        /// <summary>
        /// Distance goes through ChangeFloat, so it takes a FloatOperator and has no normalize
        /// option.
        /// </summary>
        [EditorHelp("Store Distance", "Store the distance to the hit point into a float variable.")]
        [EditorInfo("Store Distance", "Optionally store the distance into a float variable.", "")]
        public bool storeDistance = false;

        [EditorHelp("Distance Key", "Define the key of the variable used to store the distance.")]
        [EditorLayout("storeDistance", true, autoInit = true)]
        public SchematicString distanceKey;

        /// <summary>
        /// With Set, the variable becomes the hit distance. With Add, a distance of 2.5 on a
        /// variable holding 10 gives 12.5.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public FloatOperator distanceOperator = FloatOperator.Set;

        /// <summary>
        /// The surface normal is stored for 2D and 3D hits alike.
        /// </summary>
        [EditorHelp("Store Normal", "Store the normal of the surface that was hit into a Vector3 variable.")]
        [EditorInfo("Store Normal Value", "Optionally store the normal of the hit surface into a Vector3 variable.", "")]
        public bool storeNormal = false;

        [EditorHelp("Normal Key", "Define the key of the variable used to store the normal.")]
        [EditorLayout("storeNormal", true, autoInit = true)]
        public SchematicString normalKey;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator normalOperator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool normalNormalize = false;

        /// <summary>
        /// The EditorInfo heading here opens the 3D-only values. The store methods read this flag,
        /// and the flags down to triangle index, only when hit.is2D is false.
        /// </summary>
        [EditorHelp("Store Barycentric Coord", "Store the barycentric coordinate of the triangle that was hit into a Vector3 variable.")]
        [EditorInfo(new string[] { "3D Raycast Only", "The following values are only available for 3D raycasts.", "", "Store Barycentric Coord", "Optionally store the barycentric coordinate of the triangle that was hit into a Vector3 variable.", "" })]
        public bool storeBarycentricCoord = false;

        [EditorHelp("Barycentric Coord Key", "Define the key of the variable used to store the barycentric coord.")]
        [EditorLayout("storeBarycentricCoord", true, autoInit = true)]
        public SchematicString barycentricCoordKey;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator barycentricCoordOperator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool barycentricCoordNormalize = false;

        [EditorHelp("Store Lightmap Coord", "Store the UV lightmap coordinate at the impact point into a Vector3 variable.")]
        [EditorInfo("Store Lightmap Coord", "Optionally store the UV lightmap coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeLightmapCoord = false;

        [EditorHelp("Lightmap Coord Key", "Define the key of the variable used to store the lightmap coord.")]
        [EditorLayout("storeLightmapCoord", true, autoInit = true)]
        public SchematicString lightmapCoordKey;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator lightmapCoordOperator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool lightmapCoordNormalize = false;

        [EditorHelp("Store Texture Coord", "Store the UV texture coordinate at the impact point into a Vector3 variable.")]
        [EditorInfo("Store Texture Coord", "Optionally store the UV texture coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeTextureCoord = false;

        [EditorHelp("Texture Coord Key", "Define the key of the variable used to store the texture coord.")]
        [EditorLayout("storeTextureCoord", true, autoInit = true)]
        public SchematicString textureCoordKey;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator textureCoordOperator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool textureCoordNormalize = false;

        /// <summary>
        /// The secondary texture coordinate has its own key, operator and normalize flag, so it can
        /// be stored alongside the primary one in a different variable.
        /// </summary>
        [EditorHelp("Store 2nd Texture Coord", "Store the secondary UV texture coordinate at the impact point into a Vector3 variable.")]
        [EditorInfo("Store 2nd Texture Coord", "Optionally store the secondary UV texture coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeTextureCoord2 = false;

        [EditorHelp("2nd Texture Coord Key", "Define the key of the variable used to store the 2nd texture coord.")]
        [EditorLayout("storeTextureCoord2", true, autoInit = true)]
        public SchematicString textureCoord2Key;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator textureCoord2Operator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool textureCoord2Normalize = false;

        /// <summary>
        /// Triangle index is written with ChangeInt but is configured with a FloatOperator, the
        /// same operator type used for distance and fraction.
        /// </summary>
        [EditorHelp("Store Triangle Index", "Store the index of the triangle that was hit into an int variable.")]
        [EditorInfo("Store Triangle Index", "Optionally store the index of the triangle that was hit into an int variable.", "")]
        public bool storeTriangleIndex = false;

        /// <summary>
        /// The label ties the index's meaning to a MeshCollider hit. The store methods copy
        /// hit.triangleIndex without looking at the collider.
        /// </summary>
        [EditorHelp("Triangle Index Key", "Define the key of the variable used to store the triangle index.")]
        [EditorInfo(label = "The triangle index is only valid if the hit collider is a 'MeshCollider'.")]
        [EditorLayout("storeTriangleIndex", true, autoInit = true)]
        public SchematicString triangleIndexKey;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
        [EditorInfo(endFoldout = true, endFolds = 2)]
        [EditorLayout(endCheckGroup = true)]
        public FloatOperator triangleIndexOperator = FloatOperator.Set;

        /// <summary>
        /// The EditorInfo heading here opens the 2D-only values. Centroid and fraction are read
        /// only when hit.is2D is true.
        /// </summary>
        [EditorHelp("Store Centroid", "Store the centroid of the primitive used to perform the cast into a Vector3 variable.")]
        [EditorInfo(new string[] { "2D Raycast Only", "The following values are only available for 2D raycasts.", "", "Store Centroid", "Optionally store the centroid of the primitive used to perform the cast into a Vector3 variable.", "" })]
        public bool storeCentroid = false;

        [EditorHelp("Centroid Key", "Define the key of the variable used to store the centroid.")]
        [EditorLayout("storeCentroid", true, autoInit = true)]
        public SchematicString centroidKey;

        /// <summary>
        /// Even on 2D hits, the centroid uses the Vector3 operator set, with the same
        /// normalize-after-operation rule.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator centroidOperator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool centroidNormalize = false;

        [EditorHelp("Store Fraction", "Store the fraction of the distance along the ray that the hit occurred into a float variable.")]
        [EditorInfo("Store Fraction", "Optionally store the fraction of the distance along the ray that the hit occurred into a float variable.", "")]
        public bool storeFraction = false;

        [EditorHelp("Fraction Key", "Define the key of the variable used to store the fraction.")]
        [EditorLayout("storeFraction", true, autoInit = true)]
        public SchematicString fractionKey;

        /// <summary>
        /// Fraction is a ratio along the ray, per its help text. A hit 3 units into a 12 unit cast
        /// gives 0.25, which Set stores as is.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
        [EditorInfo(endFoldout = true, endFolds = 2)]
        [EditorLayout(endCheckGroup = true)]
        public FloatOperator fractionOperator = FloatOperator.Set;

        /// <summary>
        /// This is true when at least one of the ten store flags is set. It ignores hit type, so it
        /// can be true even when every enabled value belongs to the other kind of hit and nothing
        /// would be written.
        /// </summary>
        public bool StoreAny
        {
            get
            {
                return
                    storeHitPoint ||
                    storeDistance ||
                    storeNormal ||
                    storeBarycentricCoord ||
                    storeLightmapCoord ||
                    storeTextureCoord ||
                    storeTextureCoord2 ||
                    storeTriangleIndex ||
                    storeCentroid ||
                    storeFraction;
            }
        }


        /// <summary>
        /// Writes directly into one handler's variables, resolving each enabled key just before its
        /// write. The flags are checked in the same order as in the two list-based store methods.
        /// </summary>
        public void StoreInVariableHandler(RaycastOutput hit, VariableHandler handler, Schematic schematic)
        {
            if (storeHitPoint)
            {
                // For example, with Set and normalize on, a hit point of (3, 0, 4) is stored as
                // (0.6, 0, 0.8). With normalize off, it stays (3, 0, 4).
                handler.ChangeVector3(hitPointKey.GetValue(schematic), hit.point, vector3Operator, vector3Normalize);
            }
            // Distance, fraction and triangle index carry no normalize flag, only an operator.
            if (storeDistance)
            {
                handler.ChangeFloat(distanceKey.GetValue(schematic), hit.distance, distanceOperator);
            }
            if (storeNormal)
            {
                handler.ChangeVector3(normalKey.GetValue(schematic), hit.normal, normalOperator, normalNormalize);
            }

            // 2D and 3D hits carry different extra data, so only the fields that match the hit's
            // kind are read.
            if (hit.is2D)
            {
                if (storeCentroid)
                {
                    handler.ChangeVector3(centroidKey.GetValue(schematic), hit.centroid, centroidOperator, centroidNormalize);
                }
                if (storeFraction)
                {
                    handler.ChangeFloat(fractionKey.GetValue(schematic), hit.fraction, fractionOperator);
                }
            }
            else
            {
                // This branch runs for non-2D hits. The centroid and fraction flags are ignored
                // here even if they are set.
                if (storeBarycentricCoord)
                {
                    handler.ChangeVector3(barycentricCoordKey.GetValue(schematic), hit.barycentricCoord, barycentricCoordOperator, barycentricCoordNormalize);
                }
                if (storeLightmapCoord)
                {
                    handler.ChangeVector3(lightmapCoordKey.GetValue(schematic), hit.lightmapCoord, lightmapCoordOperator, lightmapCoordNormalize);
                }
                if (storeTextureCoord)
                {
                    handler.ChangeVector3(textureCoordKey.GetValue(schematic), hit.textureCoord, textureCoordOperator, textureCoordNormalize);
                }
                if (storeTextureCoord2)
                {
                    handler.ChangeVector3(textureCoord2Key.GetValue(schematic), hit.textureCoord2, textureCoord2Operator, textureCoord2Normalize);
                }
                if (storeTriangleIndex)
                {
                    // hit.triangleIndex goes into an int variable through ChangeInt, using the
                    // FloatOperator chosen for it.
                    handler.ChangeInt(triangleIndexKey.GetValue(schematic), hit.triangleIndex, triangleIndexOperator);
                }
            }
        }

        /// <summary>
        /// Changes the variable lists of every handler the caller passes in. An empty list changes
        /// nothing, and the list stays owned by the caller, unlike in StoreInVariableHandlers.
        /// </summary>
        public void StoreInVariableLists(RaycastOutput hit, List<VariableHandler> handlers, Schematic schematic)
        {
            // Keys are resolved once before the loop, so every handler receives the same list
            // names. A disabled value gets an empty name that is never used, because each use
            // below is guarded by the same flag.
            string hitPointName = storeHitPoint ? hitPointKey.GetValue(schematic) : "";
            string distanceName = storeDistance ? distanceKey.GetValue(schematic) : "";
            string normalName = storeNormal ? normalKey.GetValue(schematic) : "";
            string barycentricCoordName = storeBarycentricCoord ? barycentricCoordKey.GetValue(schematic) : "";
            string lightmapCoordName = storeLightmapCoord ? lightmapCoordKey.GetValue(schematic) : "";
            string textureCoordName = storeTextureCoord ? textureCoordKey.GetValue(schematic) : "";
            string textureCoord2Name = storeTextureCoord2 ? textureCoord2Key.GetValue(schematic) : "";
            string triangleIndexName = storeTriangleIndex ? triangleIndexKey.GetValue(schematic) : "";
            string centroidName = storeCentroid ? centroidKey.GetValue(schematic) : "";
            string fractionName = storeFraction ? fractionKey.GetValue(schematic) : "";

            // For each handler, every enabled value is written with the Add list change type and
            // index -1, in the same order as StoreInVariableHandler.
            for (int i = 0; i < handlers.Count; i++)
            {
                if (storeHitPoint)
                {
                    // The operator and normalize flag are passed with the value, the same settings
                    // the single-handler path uses.
                    handlers[i].Lists.ChangeVector3(hitPointName, VariableListChangeType.Add, -1, hit.point, vector3Operator, vector3Normalize);
                }
                if (storeDistance)
                {
                    // Float values go into lists with their FloatOperator and no normalize flag.
                    handlers[i].Lists.ChangeFloat(distanceName, VariableListChangeType.Add, -1, hit.distance, distanceOperator);
                }
                if (storeNormal)
                {
                    handlers[i].Lists.ChangeVector3(normalName, VariableListChangeType.Add, -1, hit.normal, normalOperator, normalNormalize);
                }

                // The 2D/3D split is the same as in StoreInVariableHandler and gives the same
                // result for every handler, since hit is not changed in the loop.
                if (hit.is2D)
                {
                    if (storeCentroid)
                    {
                        handlers[i].Lists.ChangeVector3(centroidName, VariableListChangeType.Add, -1, hit.centroid, centroidOperator, centroidNormalize);
                    }
                    if (storeFraction)
                    {
                        handlers[i].Lists.ChangeFloat(fractionName, VariableListChangeType.Add, -1, hit.fraction, fractionOperator);
                    }
                }
                else
                {
                    if (storeBarycentricCoord)
                    {
                        handlers[i].Lists.ChangeVector3(barycentricCoordName, VariableListChangeType.Add, -1, hit.barycentricCoord, barycentricCoordOperator, barycentricCoordNormalize);
                    }
                    if (storeLightmapCoord)
                    {
                        handlers[i].Lists.ChangeVector3(lightmapCoordName, VariableListChangeType.Add, -1, hit.lightmapCoord, lightmapCoordOperator, lightmapCoordNormalize);
                    }
                    if (storeTextureCoord)
                    {
                        handlers[i].Lists.ChangeVector3(textureCoordName, VariableListChangeType.Add, -1, hit.textureCoord, textureCoordOperator, textureCoordNormalize);
                    }
                    if (storeTextureCoord2)
                    {
                        handlers[i].Lists.ChangeVector3(textureCoord2Name, VariableListChangeType.Add, -1, hit.textureCoord2, textureCoord2Operator, textureCoord2Normalize);
                    }
                    if (storeTriangleIndex)
                    {
                        // The triangle index goes into an int list using the FloatOperator
                        // configured for it.
                        handlers[i].Lists.ChangeInt(triangleIndexName, VariableListChangeType.Add, -1, hit.triangleIndex, triangleIndexOperator);
                    }
                }
            }
        }

        /// <summary>
        /// Like StoreInVariableLists, except the handlers come from the variable origin set. Each
        /// write goes through variableOrigin together with the schematic, and the handler list is
        /// returned to the pool at the end.
        /// </summary>
        public void StoreInVariableHandlers(SchematicVariableOriginSet variableOrigin, RaycastOutput hit, Schematic schematic)
        {
            // The list comes from GetHandlers(schematic) and is handed to
            // Maki.Pooling.VariableHandlerLists below, so this method only uses it between these
            // two points.
            List<VariableHandler> handlers = variableOrigin.GetHandlers(schematic);

            // As in StoreInVariableLists, keys are resolved once for all handlers, and a disabled
            // value gets an unused empty name.
            string hitPointName = storeHitPoint ? hitPointKey.GetValue(schematic) : "";
            string distanceName = storeDistance ? distanceKey.GetValue(schematic) : "";
            string normalName = storeNormal ? normalKey.GetValue(schematic) : "";
            string barycentricCoordName = storeBarycentricCoord ? barycentricCoordKey.GetValue(schematic) : "";
            string lightmapCoordName = storeLightmapCoord ? lightmapCoordKey.GetValue(schematic) : "";
            string textureCoordName = storeTextureCoord ? textureCoordKey.GetValue(schematic) : "";
            string textureCoord2Name = storeTextureCoord2 ? textureCoord2Key.GetValue(schematic) : "";
            string triangleIndexName = storeTriangleIndex ? triangleIndexKey.GetValue(schematic) : "";
            string centroidName = storeCentroid ? centroidKey.GetValue(schematic) : "";
            string fractionName = storeFraction ? fractionKey.GetValue(schematic) : "";

            // Each handler receives every enabled value. With three handlers and hit point plus
            // distance enabled, that is six change calls.
            for (int i = 0; i < handlers.Count; i++)
            {
                if (storeHitPoint)
                {
                    // The write goes through variableOrigin rather than the handler directly, with
                    // the schematic, handler, key, value and operator settings passed along.
                    variableOrigin.ChangeVector3(schematic, handlers[i], hitPointName, hit.point, vector3Operator, vector3Normalize);
                }
                if (storeDistance)
                {
                    // Float writes through the origin take an operator but no normalize flag.
                    variableOrigin.ChangeFloat(schematic, handlers[i], distanceName, hit.distance, distanceOperator);
                }
                if (storeNormal)
                {
                    variableOrigin.ChangeVector3(schematic, handlers[i], normalName, hit.normal, normalOperator, normalNormalize);
                }

                if (hit.is2D)
                {
                    if (storeCentroid)
                    {
                        variableOrigin.ChangeVector3(schematic, handlers[i], centroidName, hit.centroid, centroidOperator, centroidNormalize);
                    }
                    if (storeFraction)
                    {
                        variableOrigin.ChangeFloat(schematic, handlers[i], fractionName, hit.fraction, fractionOperator);
                    }
                }
                else
                {
                    if (storeBarycentricCoord)
                    {
                        variableOrigin.ChangeVector3(schematic, handlers[i], barycentricCoordName, hit.barycentricCoord, barycentricCoordOperator, barycentricCoordNormalize);
                    }
                    if (storeLightmapCoord)
                    {
                        variableOrigin.ChangeVector3(schematic, handlers[i], lightmapCoordName, hit.lightmapCoord, lightmapCoordOperator, lightmapCoordNormalize);
                    }
                    if (storeTextureCoord)
                    {
                        variableOrigin.ChangeVector3(schematic, handlers[i], textureCoordName, hit.textureCoord, textureCoordOperator, textureCoordNormalize);
                    }
                    if (storeTextureCoord2)
                    {
                        variableOrigin.ChangeVector3(schematic, handlers[i], textureCoord2Name, hit.textureCoord2, textureCoord2Operator, textureCoord2Normalize);
                    }
                    if (storeTriangleIndex)
                    {
                        // Triangle index again uses ChangeInt with its FloatOperator setting.
                        variableOrigin.ChangeInt(schematic, handlers[i], triangleIndexName, hit.triangleIndex, triangleIndexOperator);
                    }
                }
            }

            // This runs after every handler has been written. The list goes back to the pool here,
            // and this method does not touch it afterwards.
            Maki.Pooling.VariableHandlerLists.Add(handlers);
        }
    }
}
