/*
 * Abstract base component holding a scene ID flag and number.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
    public abstract class SceneID : MonoBehaviour
    {
        public bool useSceneID = true;
        public int sceneID = -1;
    }
}
