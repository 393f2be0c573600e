using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Holds the game objects used as actors.
    /// </summary>

    [System.Serializable]
    public class MachineActor
    {
        public GameObject[] actor;
    }
}
