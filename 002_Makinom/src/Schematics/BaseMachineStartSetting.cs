using Makinom.Behaviours;
using Makinom.Networking;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics
{
    /// <summary>
    /// Base class for the start setting, i.e. for defining when a machine should start.
    /// </summary>
    [Serializable]
    public class BaseMachineStartSetting : BaseData
    {
        /// <summary>
        /// The game state conditions that will be checked.
        /// </summary>
        [EditorInfo(endFoldout = true)]
        [EditorLayout("checkGameStates", true, endCheckGroup = true, autoInit = true)]
        public GameStateCondition gameStates;

        /// <summary>
        /// Check the orientation between the machine's game object and the starting game object.
        /// </summary>
        [EditorHelp("Check Orientation", "Check the orientation between machine's game object and starting game object.")]
        [EditorInfo("Orientation (Starting Object)", "Starting the machine can depend on the orientation between the machine's game object and the starting game object.", foldoutDefault = false)]
        public bool checkOrientation = false;

        /// <summary>
        /// The horizontal plane.
        /// </summary>
        [EditorHelp("Horizontal Plane", "Select the horizontal plane (i.e. which axes are used for horizontal movement):\n- XZ: The game objects are moving on the XZ plane horizontally, i.e. default 3D behaviour.\n- XY: The game objects are moving on the XY plane horizontally, i.e. default 2D behaviour.")]
        [EditorLayout("checkOrientation", true)]
        public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;

        /// <summary>
        /// Available directions where the starting game object can be.
        /// </summary>
        [EditorHelp("Front", "The starting game object is in front of the machine's game object.")]
        public bool useFront = true;

        /// <summary>
        /// Available directions where the starting game object can be.
        /// </summary>
        [EditorHelp("Back", "The starting game object is in the back of the machine's game object.")]
        public bool useBack = true;

        /// <summary>
        /// Available directions where the starting game object can be.
        /// </summary>
        [EditorHelp("Left", "The starting game object is left of the machine game's object.")]
        public bool useLeft = true;

        /// <summary>
        /// Available directions where the starting game object can be.
        /// </summary>
        [EditorHelp("Right", "The starting game object is right of the machine game's object.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool useRight = true;

        /// <summary>
        /// Check if this computer needs to be a client/server to execute.
        /// </summary>
        [EditorHelp("Check Network Active", "Select if server or client must be active:\n- Ignore: No check.\n- None: Neither server nor client must be active.\n- Client: The client must be active (server is ignored).\n- Client Only: Only client must be active (server must be inactive).\n- Client Connected: The client must be active and connected to a server (server is ignored).\n- Client Only Connected: The client must be active and connected to a server (server must be inactive).\n- Server: The server must be active (client is ignored).\n- Server Only: Only the server must be active (client must be inactive.\n- Both: Server and client must be active.")]
        [EditorInfo("Networking Conditions", "Starting the machine can depend on network conditions.", foldoutDefault = false)]
        public NetworkActiveCheck networkActiveCheck = NetworkActiveCheck.Ignore;

        /// <summary>
        /// Check if the machine object is nothing special or has authority, is a player or is spawned by client/server.
        /// </summary>
        [EditorHelp("Check Machine Object", "Check the machine object for UNET networking conditions:\n- None: No check.\n- Has Authority: The machine object must be the authoritative version of the object in the distributed network application.\n- Is Local Player: The machine object must represent the player in the local application.\n- Is Client: Running as a client and the machine object was spawned by a server.\n- Is Server: Running as a server which spawned the machine object.")]
        public NetworkObjectCheckType networkingMachineObject = NetworkObjectCheckType.None;

        /// <summary>
        /// Check if the starting object is nothing special or has authority, is a player or is spawned by client/server.
        /// </summary>
        [EditorHelp("Check Starting Object", "Check the starting object for UNET networking conditions:\n- None: No check.\n- Has Authority: The starting object must be the authoritative version of the object in the distributed network application.\n- Is Local Player: The starting object must represent the player in the local application.\n- Is Client: Running as a client and the starting object was spawned by a server.\n- Is Server: Running as a server which spawned the starting object.")]
        [EditorInfo(endFoldout = true)]
        public NetworkObjectCheckType networkingStartingObject = NetworkObjectCheckType.None;

        /// <summary>
        /// Check if the game state is active or inactive.
        /// </summary>
        [EditorHelp("Check Game States", "Check if game states are active or inactive.")]
        [EditorInfo("Game States", "Starting the machine can depend on game state conditions.", foldoutDefault = false)]
        public bool checkGameStates = false;

        /// <summary>
        /// Checks if the machine can be started.
        /// </summary>
        /// <param name="machine">The machine behaviour.</param>
        /// <param name="startingObject">The game object that is starting the machine.</param>
        /// <returns>True if the machine can be started, else false.</returns>
        public virtual bool CanStart(BaseMachineComponent machine, GameObject startingObject)
        {
            return machine.gameObject.activeInHierarchy && machine.enabled &&
                    CheckOrientation(machine.gameObject, startingObject) &&
                    (!checkGameStates || gameStates.Check()) &&
                    machine.CheckVariables(startingObject) && NetworkHelper.CheckNetworkActive(networkActiveCheck) && NetworkHelper.CheckGameObject(machine.gameObject, networkingMachineObject) &&
                    NetworkHelper.CheckGameObject(startingObject, networkingStartingObject);
        }

        /// <summary>
        /// Checks if the machine can be started, ignoring game object/behaviour enabled-status.
        /// </summary>
        /// <param name="machine">The machine behaviour.</param>
        /// <param name="startingObject">The game object that is starting the machine.</param>
        /// <returns>True if the machine can be started, else false.</returns>
        public virtual bool CanStartDisabled(BaseMachineComponent machine, GameObject startingObject)
        {
            return CheckOrientation(machine.gameObject, startingObject) &&
                    (!checkGameStates || gameStates.Check()) &&
                    machine.CheckVariables(startingObject) && NetworkHelper.CheckNetworkActive(networkActiveCheck) && NetworkHelper.CheckGameObject(machine.gameObject, networkingMachineObject) &&
                    NetworkHelper.CheckGameObject(startingObject, networkingStartingObject);
        }

        /// <summary>
        /// Checks the orientation of the starting object, if required.
        /// </summary>
        /// <param name="machineObject">The game object of the machine.</param>
        /// <param name="startingObject">The starting game object.</param>
        /// <returns>True/False.</returns>
        public bool CheckOrientation(GameObject machineObject, GameObject startingObject)
        {
            if (checkOrientation && machineObject != null && startingObject != null)
            {
                var o = VectorHelper.GetOrientation(machineObject.transform, startingObject.transform, horizontalPlane);

                return o == Orientation.None || (o == Orientation.Front && useFront) || (o == Orientation.Back && useBack) || (o == Orientation.Left && useLeft) || (o == Orientation.Right && useRight);
            }

            return true;
        }
    }
}
