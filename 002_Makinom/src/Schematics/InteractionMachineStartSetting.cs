using Makinom.Behaviours;
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Settings on when the machine can be started by interaction.
    /// </summary>
    [Serializable]
    public class InteractionMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// Interaction start, using the button defined in game controls.
        /// </summary>
        [EditorHelp("Interact", "Starts on player interaction.")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isInteract = false;

        /// <summary>
        /// Key press start (other than the interact button, which is defined in game controls).
        /// </summary>
        [EditorHelp("Key Press", "Starts when the player presses a key.")]
        public bool isKeyPress = false;

        /// <summary>
        /// Mouse-down start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Down", "Starts when a mouse button is pressed down on the machine's game object (OnMouseDown).")]
        public bool isMouseDown = false;

        /// <summary>
        /// Mouse-drag start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Drag", "Starts when a mouse drag is performed on the machine's game object (OnMouseDrag).")]
        public bool isMouseDrag = false;

        /// <summary>
        /// Mouse-up start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Up", "Starts when a mouse button has been released after being pressed down on the machine's game object (OnMouseUp).")]
        public bool isMouseUp = false;

        /// <summary>
        /// Mouse-up-as-button start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Up As Button", "Starts when a mouse button has been released over the machine's game object it has been pressed down (OnMouseUpAsButton).")]
        public bool isMouseUpAsButton = false;

        /// <summary>
        /// Mouse-enter start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Enter", "Starts when the mouse cursor enters the machine's game object (OnMouseEnter).")]
        public bool isMouseEnter = false;

        /// <summary>
        /// Mouse-over start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Over", "Starts while the mouse cursor is over the machine's game object (OnMouseOver).")]
        public bool isMouseOver = false;

        /// <summary>
        /// Mouse-exit start (using machine's game object collider).
        /// </summary>
        [EditorHelp("Mouse Exit", "Starts when the mouse cursor leaves the machine's game object (OnMouseExit).")]
        public bool isMouseExit = false;

        /// <summary>
        /// Use different control settings for interaction?
        /// </summary>
        [EditorHelp("Set Interaction Distance", "Override the default interaction distance setting defined in the 'Game Controls'.")]
        [EditorLayout(new string[] { "isInteract", "isKeyPress" }, new object[] { true, true }, needed = Needed.OneValid)]
        [EditorInfo(separator = true)]
        public bool setInteractionDistance = false;

        /// <summary>
        /// Max distance using an interaction control.
        /// </summary>
        [EditorHelp("Max Interaction Distance", "The maximum distance in world units to allow starting an interaction by pressing the 'Interact Key'.\nSet to -1 to allow interaction without checking the distance.\nThis setting can be overridden by the individual interactions.")]
        [EditorLayout("setInteractionDistance", true, endCheckGroup = true, endGroups = 2)]
        [EditorInfo(label = "-1 = No distance limit")]
        [EditorLimit(-1)]
        public float maxInteractionDistance = 3f;

        /// <summary>
        /// Use different control settings for mouse interactions?
        /// </summary>
        [EditorHelp("Set Mouse Distance", "Override the default mouse distance setting defined in the 'Game Controls'.")]
        [EditorLayout(new string[] { "isMouseDown", "isMouseDrag", "isMouseUp", "isMouseUpAsButton", "isMouseEnter", "isMouseOver", "isMouseExit" }, new object[] { true, true, true, true, true, true, true }, needed = Needed.OneValid)]
        [EditorInfo(separator = true)]
        public bool setMouseDistance = false;

        /// <summary>
        /// Max distance to trigger interactions by clicks/touch.
        /// </summary>
        [EditorHelp("Max Mouse Distance", "The maximum distance in world units to allow starting an interaction by mouse/touch (used by 'Interaction' and all 'Mouse' start types).\nSet to 0 to not allow clicking.\nSet to -1 to allow clicking without checking the distance.")]
        [EditorLayout("setMouseDistance", true, endCheckGroup = true, endGroups = 2)]
        [EditorInfo(label = "0 = No click interaction\n-1 = No distance limit")]
        [EditorLimit(-1)]
        public float maxMouseDistance = 3f;

        /// <summary>
        /// Input key for key press events.
        /// </summary>
        [EditorHelp("Input Key", "Select the input key that will start this machine.")]
        [EditorLayout("isKeyPress", true)]
        [EditorInfo(DataType.InputKeys, separator = true, titleLabel = "Input Key Settings")]
        public int inputKeyID = 0;

        /// <summary>
        /// Start type for key press events.
        /// </summary>
        [EditorHelp("In Trigger", "The player has to be inside a trigger of the machine's game object when pressing the key.")]
        public bool keyPressInTrigger = false;

        /// <summary>
        /// Start type for key press events.
        /// </summary>
        [EditorHelp("While Colliding", "The player has to be colliding with the machine's game object when pressing the key.")]
        public bool keyPressWhileColliding = false;

        /// <summary>
        /// Only allow objects that are the root element?
        /// </summary>
        [EditorHelp("Start By Root", "This machine will only be started when the root object of the starting object is in the trigger/colliding.")]
        [EditorLayout(new string[] { "keyPressInTrigger", "keyPressWhileColliding" }, new object[] { true, true }, needed = Needed.OneValid, endCheckGroup = true, endGroups = 2)]
        public bool startByRoot = false;

        /// <summary>
        /// Checks if the interaction distance is valid.
        /// </summary>
        public bool CheckInteractionDistance(GameObject machineObject, GameObject startingObject)
        {
            var dist = setInteractionDistance ? maxInteractionDistance : Maki.GameControls.interaction.maxInteractionDistance;

            return dist < 0 || (machineObject != null && startingObject != null && dist > 0 && Vector3.Distance(startingObject.transform.position, machineObject.transform.position) < dist);
        }

        /// <summary>
        /// Checks if the mouse distance is valid.
        /// </summary>
        public bool CheckMouseDistance(GameObject machineObject, GameObject startingObject)
        {
            var dist = setMouseDistance ? maxMouseDistance : Maki.GameControls.interaction.maxMouseDistance;

            return dist < 0 || (machineObject != null && startingObject != null && dist > 0 && Vector3.Distance(startingObject.transform.position, machineObject.transform.position) < dist);
        }
    }
}
