using Makinom.Behaviours;
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Collision start settings.
    /// </summary>
    [Serializable]
    public class CollisionMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// Checks to determine if the game object can start the machine.
        /// </summary>
        [EditorArray(true, "Add Check", "Adds a check to determine if the game object can start the machine.", "", "Remove", "Removes this check.", "")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public MachineStartObjectCheck[] startObjectCheck = new MachineStartObjectCheck[0];

        /// <summary>
        /// Starts when a game object collides with (OnCollisionEnter).
        /// </summary>
        [EditorHelp("Collision Enter", "Starts when a game object starts colliding with the machine's game object (OnCollisionEnter, OnCollisionEnter2D).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isCollisionEnter = false;

        /// <summary>
        /// Starts while a game object is colliding with (OnCollisionStay).
        /// </summary>
        [EditorHelp("Collision Stay", "Starts while a game object is colliding with the machine's game object (OnCollisionStay, OnCollisionStay2D).")]
        public bool isCollisionStay = false;

        /// <summary>
        /// Stats after a game object has stopped colliding with (OnCollisionExit).
        /// </summary>
        [EditorHelp("Collision Exit", "Starts when a game object stops colliding with the machine's game object (OnCollisionExit, OnCollisionExit2D).")]
        public bool isCollisionExit = false;

        /// <summary>
        /// Starts when a particle collides with (OnParticleCollision).
        /// </summary>
        [EditorHelp("Particle Collision", "Starts when a particle collides with the machine's game object (OnParticleCollision).")]
        public bool isParticleCollision = false;

        /// <summary>
        /// Starts when a CharacterController collides with (OnControllerColliderHit).
        /// </summary>
        [EditorHelp("Controller Collider Hit", "Starts when a CharacterController collides with the machine's game object (OnControllerColliderHit).")]
        public bool isControllerColliderHit = false;

        /// <summary>
        /// Only allow objects that are the root element?
        /// </summary>
        [EditorHelp("Start By Root", "This machine will only be started when the root object of the starting object causes the collision event.")]
        [EditorInfo("Starting Objects", "Optionally use conditions on the starting object, e.g. only start by root or start by other objects than the player.", foldoutDefault = false)]
        public bool startByRoot = false;

        /// <summary>
        /// Can other objects, not the player, start the machine?
        /// </summary>
        [EditorHelp("Start By Other", "The machine can be started by other objects than the player.")]
        public bool startByOther = false;

        /// <summary>
        /// Needed checks?
        /// </summary>
        [EditorHelp("Needed", "Either all or only one check must be valid.")]
        [EditorLayout("startByOther", true)]
        public Needed needed = Needed.OneOf;

        /// <summary>
        /// Use layers?
        /// </summary>
        [EditorHelp("Limit Layers", "Limit the layers that can start the machine.")]
        [EditorInfo("Layer Limitation", "Optionally limit the layers that can start the machine.", foldoutDefault = false)]
        public bool limitLayers = false;

        /// <summary>
        /// The layers that can trigger this trigger.
        /// </summary>
        [EditorHelp("Layer Mask", "Select the layers that can interact with the machine.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout("limitLayers", true, endCheckGroup = true)]

        public LayerMask layerMask = ~0;

        public override bool CanStart(BaseMachineComponent machine, GameObject startingObject)
        {
            return CheckStartObject(startingObject) && base.CanStart(machine, startingObject);
        }

        private bool CheckStartObject(GameObject startingObject)
        {
            return (!limitLayers || (layerMask.value & (1 << startingObject.layer)) != 0) && (startByOther || startingObject == Maki.Game.Player.GameObject) && (!startByOther || MachineStartObjectCheck.CheckObject(startingObject, needed, startObjectCheck));
        }
    }
}
