/*
 * Holds the settings for a scene change and turns them into a runtime SceneTarget. Create
 * evaluates the schematic values into a new SceneTarget, using the active scene's name when
 * reloadScene is set. Which spawn data it copies depends on positionType. ToString gives a
 * one-line summary built along the same branches.
 */
using System;
using UnityEngine.SceneManagement;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// A scene target.
        /// </summary>
        public class SchematicSceneTarget : BaseData
        {
            /// <summary>
            /// Read only when positionType is Position.
            /// </summary>
            [EditorInfo(separator = true, titleLabel = "Spawn Position")]
            [EditorLayout("positionType", SceneTargetType.Position, autoInit = true)]
            public SchematicVector3 position;

            /// <summary>
            /// Like position, Create copies this only for the Position type.
            /// </summary>
            [EditorInfo(separator = true, titleLabel = "Spawn Rotation")]
            [EditorLayout(autoInit = true)]
            public SchematicVector3 rotation;


            /// <summary>
            /// When true, Create takes the active scene's name and sceneName is never evaluated.
            /// </summary>
            [EditorHelp("Reload Scene", "Reloads the current scene.", "")]
            public bool reloadScene = false;
            [EditorHelp("Target Scene", "The name of the scene the player will be teleported to." +
                                        "\nThe name of the scene must match the filename of the scene (without extension).", "")]
            [EditorLayout("reloadScene", false, endCheckGroup = true, autoInit = true)]
            public SchematicString sceneName = new SchematicString();

            /// <summary>
            /// Copied to the target unchanged.
            /// </summary>
            [EditorHelp("Load Type",
                        "Select how the scene is loaded:" +
                        "\n- Load Level: Closes all current loaded scenes and loads a scene." +
                        "\n- Load Level Additive: Adds the scene to the current loaded scenes." +
                        "\n- Load Async: Closes all current loaded scenes and loads a scene asynchronously in the background." +
                        "\n- Load Async Additive: Adds the scene to the current loaded scenes and loads it asynchronously in the background.", "")]
            [EditorInfo(separator = true)]
            public SceneLoadType loadType = SceneLoadType.LoadLevel;

            /// <summary>
            /// Decides whether Create copies the spawn ID, the position, rotation and scale, or
            /// nothing extra.
            /// </summary>
            [EditorHelp("Position Type", "Select how the position will be selected:" +
                                         "\n- None: The player will not be spawned." +
                                         "\n- Spawn ID: Set the ID of the spawn point the player will be spawned at." +
                                         "\n- Position: The player will be spawned at a defined position.", "")]
            public SceneTargetType positionType = SceneTargetType.None;

            /// <summary>
            /// Stored as a float setting but cast to int in Create, which truncates; for example,
            /// 2.9 becomes 2.
            /// </summary>
            [EditorHelp("Spawn ID", "The spawn point's ID the player will be spawned at." +
                                    "\nUse -1 if you don't want to spawn the player.", "")]
            [EditorInfo(separator = true)]
            [EditorLayout("positionType", SceneTargetType.SpawnID, endCheckGroup = true, autoInit = true)]
            public SchematicFloat spawnID = new SchematicFloat();

            /// <summary>
            /// Defaults to Vector3.one, so an unchanged scale keeps the spawned object's size.
            /// </summary>
            [EditorInfo(separator = true, titleLabel = "Spawn Scale")]
            [EditorLayout(endCheckGroup = true)]
            public SchematicVector3 scale = new SchematicVector3(UnityEngine.Vector3.one);


            //Constructors

            /// <summary>
            /// Create a scene target instance (using target type none).
            /// </summary>
            public SchematicSceneTarget()
            {

            }


            //Create

            public SceneTarget Create(Schematic schematic)
            {
                // Fields not set below keep SceneTarget's defaults; for example, a Spawn ID target
                // never gets a position.
                SceneTarget target = new SceneTarget();
                target.sceneName = reloadScene ? SceneManager.GetActiveScene().name : sceneName.GetValue(schematic);
                target.loadType = loadType;
                target.positionType = positionType;

                if (SceneTargetType.SpawnID == positionType)
                {
                    // The cast truncates toward zero.
                    target.spawnID = (int)spawnID.GetValue(schematic);
                }
                else if (SceneTargetType.Position == positionType)
                {
                    // Position, rotation and scale are evaluated together and only for the
                    // Position type.
                    target.position = position.GetValue(schematic);
                    target.rotation = rotation.GetValue(schematic);
                    target.scale = scale.GetValue(schematic);
                }

                return target;
            }

            //To String

            /// <summary>
            /// Gets the settings as string.
            /// </summary>
            /// <returns>The settings as string.</returns>
            public override string ToString()
            {
                // For example, a reload with spawn ID 3 reads "Reload Scene (ID 3)".
                if (SceneTargetType.SpawnID == positionType)
                {
                    return (reloadScene ? "Reload Scene" : sceneName.ToString()) + " (ID " + spawnID.ToString() + ")";
                }
                else if (SceneTargetType.Position == positionType)
                {
                    return (reloadScene ? "Reload Scene" : sceneName.ToString()) + " " + position.ToString();
                }

                // Used for None and for any other position type, showing only the scene.
                return reloadScene ? "Reload Scene" : sceneName.ToString();
            }
        }
    }
}
