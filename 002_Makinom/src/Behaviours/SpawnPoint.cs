/*
 * Moves spawned objects to a marked point that is first dropped onto the ground by a downward
 * raycast. SetOnGround settles the point once, on Start or lazily before use, and isOnGround stops
 * the lazy checks from repeating it. Spawn and GetVector3s copy only the flagged rotation and
 * scale axes. GetSpawnPoint picks a random point with a matching sceneID.
 */
using UnityEngine;
using System.Collections.Generic; //List<>
using UnityEngine.SceneManagement; //For SceneManager.GetActiveScene()

namespace Makinom.Behaviours
{
    [AddComponentMenu("Makinom/Scenes/Spawn Point")]
    public class SpawnPoint : SceneID
    {
        public bool onGround = true;
        public float distance = 100;
        public LayerMask layerMask = -1;
        public Vector3 offset = Vector3.zero;
        public bool useXRotation = false;
        public bool useYRotation = true;
        public bool useZRotation = false;
        public bool useXScale = false;
        public bool useYScale = false;
        public bool useZScale = false;
        /// <summary>
        /// Set by the first SetOnGround call whatever its outcome, so the lazy checks never repeat
        /// the raycast.
        /// </summary>
        private bool isOnGround = false;

        private void Start()
        {
            SetOnGround();
        }

        public void SetOnGround()
        {
            if (onGround)
            {
                RaycastOutput output;
                // Casts straight down up to distance against layerMask; with ground at y=2 and
                // offset (0,1,0), a point at y=10 moves to y=3. On a miss the position is left as
                // it is.
                if (RaycastHelper.Raycast(Maki.GameSettings.raycastType, transform.position, -Vector3.up, out output, distance, layerMask))
                {
                    transform.position = output.point + offset;
                }
            }
            // Marked as settled even when onGround is off or the ray misses.
            isOnGround = true;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "SpawnPoint Icon.png");
        }

        public void Spawn(GameObject gameObject)
        {
            if (gameObject != null)
            {
                if (!isOnGround)
                {
                    SetOnGround();
                }
                // Position is always copied; with point angles (0,90,0), object angles (10,30,5)
                // and only useYRotation set, the object ends at (10,90,5).
                gameObject.transform.SetPositionAndRotation(transform.position, Quaternion.Euler(
                    useXRotation ? transform.eulerAngles.x : gameObject.transform.eulerAngles.x,
                    useYRotation ? transform.eulerAngles.y : gameObject.transform.eulerAngles.y,
                    useZRotation ? transform.eulerAngles.z : gameObject.transform.eulerAngles.z));
                gameObject.transform.localScale = new Vector3(
                    useXScale ? transform.localScale.x : gameObject.transform.localScale.x,
                    useYScale ? transform.localScale.y : gameObject.transform.localScale.y,
                    useZScale ? transform.localScale.z : gameObject.transform.localScale.z);
            }
        }

        /// <summary>
        /// The ref arguments act as defaults: unflagged axes keep the caller's incoming values.
        /// </summary>
        public void GetVector3s(ref Vector3 position, ref Vector3 rotation, ref Vector3 scale)
        {
            if (!isOnGround)
            {
                SetOnGround();
            }
            position = transform.position;
            rotation = new Vector3(
                useXRotation ? transform.eulerAngles.x : rotation.x,
                useYRotation ? transform.eulerAngles.y : rotation.y,
                useZRotation ? transform.eulerAngles.z : rotation.z);
            scale = new Vector3(
                useXScale ? transform.localScale.x : scale.x,
                useYScale ? transform.localScale.y : scale.y,
                useZScale ? transform.localScale.z : scale.z);
        }

        public static SpawnPoint GetSpawnPoint(int spawnID)
        {
            Scene activeScene = SceneManager.GetActiveScene();
            SpawnPoint[] spawnPoints = FindObjectsOfType<SpawnPoint>();

            //Find all spawn points in the active scene with the right spawn id
            List<SpawnPoint> validSpawnPoints = new List<SpawnPoint>();
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                // First pass keeps only matching points in the active scene and settles each one
                // before it can be returned.
                if (spawnPoints[i].sceneID == spawnID && spawnPoints[i].gameObject.scene == activeScene)
                {
                    if (!spawnPoints[i].isOnGround)
                    {
                        spawnPoints[i].SetOnGround();
                    }
                    validSpawnPoints.Add(spawnPoints[i]);
                }
            }

            //If no spawn point is found, try to find a spawn point in any scene
            //This is to avoid errors caused by accidentally forgetting to put some spawn points in some scenes
            if (validSpawnPoints.Count == 0)
            {
                // Runs only when the active scene has no match and accepts matching points from
                // any scene.
                for (int i = 0; i < spawnPoints.Length; i++)
                {
                    if (spawnPoints[i].sceneID == spawnID)
                    {
                        if (!spawnPoints[i].isOnGround)
                        {
                            spawnPoints[i].SetOnGround();
                        }
                        validSpawnPoints.Add(spawnPoints[i]);
                    }
                }
            }

            //If at least one spawn point was found, pick one randomly
            if (validSpawnPoints.Count > 0)
            {
                // Returns null when no point matches.
                return validSpawnPoints[UnityWrapper.Range(0, validSpawnPoints.Count)];
            }

            //Otherwise, return null for failure
            return null;
        }
    }
}
