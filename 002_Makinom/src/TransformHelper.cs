using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
    public static class TransformHelper
    {
        public static Vector3 TransformPointUnscaled(this Transform transform, Vector3 position)
        {
            var localToWorldMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            return localToWorldMatrix.MultiplyPoint3x4(position);
        }

        public static Vector3 InverseTransformPointUnscaled(this Transform transform, Vector3 position)
        {
            var worldToLocalMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            return worldToLocalMatrix.inverse.MultiplyPoint3x4(position);
        }

        public static GameObject GetFirstObject(List<GameObject> list)
        {
            if (list != null) {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        return list[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries to get a RadiusComponent from the GameObject, if it doesn't find it, determines the size of the GameObject using DetermineRadius().
        /// </summary>
        public static float GetRadius(GameObject gameObject)
        {
            if (gameObject != null)
            {   
                var radiusComp = gameObject.GetComponent<RadiusComponent>();
                if (radiusComp != null)
                {
                    return radiusComp.Radius;
                }
                else
                {
                    return DetermineRadius(gameObject);
                }
            }
            return 0;
        }

        public static float DetermineRadius(GameObject gameObject)
        {
            float radius = 0;
            if (gameObject != null)
            {
                var agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
                if (agent != null && radius < agent.radius)
                {
                    radius = agent.radius;
                }
                var colliders = gameObject.GetComponents<Collider>();
                if (colliders != null)
                {
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        if (radius < colliders[i].bounds.extents.x)
                        {
                            radius = colliders[i].bounds.extents.x;
                        }
                        if (radius < colliders[i].bounds.extents.z)
                        {
                            radius = colliders[i].bounds.extents.z;
                        }
                    }
                }
                var colliders2d = gameObject.GetComponents<Collider2D>();
                if (colliders2d != null)
                {
                    for (int i = 0; i < colliders2d.Length; i++)
                    {
                        if (radius < colliders2d[i].bounds.extents.x)
                        {
                            radius = colliders2d[i].bounds.extents.x;
                        }
                        if (radius < colliders2d[i].bounds.extents.y)
                        {
                            radius = colliders2d[i].bounds.extents.y;
                        }
                    }
                }
            }
            return radius;
        }

        /// <summary>
        /// Gets the nearest object to the origin by comparing their distance with the method VectorHelper.Distance
        /// </summary>
        public static GameObject GetNearest(GameObject origin, List<GameObject> list, AxisBool ignoreDistance, bool ignoreRadius)
        {
            GameObject g = null;
            if (list != null) {
                float minDistance = float.PositiveInfinity;
                float dist = minDistance;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        dist = VectorHelper.Distance(origin, list[i], ignoreDistance, ignoreRadius);
                        if (dist < minDistance)
                        {
                            minDistance = dist;
                            g = list[i];
                        }
                    }
                }
            }
            return g;
        }

        /// <summary>
        /// Gets the nearest object to the origin by comparing their distance with the method VectorHelper.Distance
        /// </summary>
        public static GameObject GetNearest(Vector3 origin, List<GameObject> list, AxisBool ignoreDistance, bool ignoreRadius)
        {
            GameObject g = null;
            if (list != null) {
                var minDistance = float.PositiveInfinity;
                var dist = minDistance;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        dist = VectorHelper.Distance(list[i], origin, ignoreDistance, ignoreRadius);
                        if (dist < minDistance)
                        {
                            minDistance = dist;
                            g = list[i];
                        }
                    }
                }
            }
            return g;
        }

        /// <summary>
        /// Instantiates a prefab and assigns a SpawnedPrefabObject reference to the instantiated GameObject.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab)
        {
            GameObject g = UnityWrapper.Instantiate(prefab);
            ComponentHelper.Get<SpawnedPrefabObject>(g).usedPrefab = prefab;
            return g;
        }

        /// <summary>
        /// Instantiates a prefab with postition and rotation and assigns a SpawnedPrefabObject reference to the instantiated GameObject.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, Vector3 position, Vector3 rotation)
        {
            var g = UnityWrapper.Instantiate(prefab, position, Quaternion.Euler(rotation));
            ComponentHelper.Get<SpawnedPrefabObject>(g).usedPrefab = prefab;
            return g;
        }

        /// <summary>
        /// Attempts to destroy the referenced GameObject. If the object is created using TransformHelper.Instantiate, 
        /// it tries to pool the GameObject. Otherwise, it destroys it with UnityWrapper.Destroy.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            if (gameObject != null)
            {
                var spawnedPrefab = gameObject.GetComponent<SpawnedPrefabObject>();
                if (spawnedPrefab != null && spawnedPrefab.usedPrefab != null
                    && Maki.Pooling.IsPooled(spawnedPrefab.usedPrefab, gameObject))
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    UnityWrapper.Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// Attempts to destroy the referenced GameObject with a delay. If the object is created using TransformHelper.Instantiate, 
        /// it tries to pool the GameObject after the delay. 
        /// Otherwise, it destroys it with UnityWrapper.Destroy with a delay.
        /// </summary>
        public static void Destroy(GameObject gameObject, float time)
        {
            if (gameObject != null)
            {
                var spawnedPrefab = gameObject.GetComponent<SpawnedPrefabObject>();
                if (spawnedPrefab != null && spawnedPrefab.usedPrefab != null
                    && Maki.Pooling.IsPooled(spawnedPrefab.usedPrefab, gameObject))
                {
                    spawnedPrefab.SetActive(false, time);
                }
                else
                {
                    UnityWrapper.Destroy(gameObject, time);
                }
            }
        }

        /// <summary>
        /// Get the child of transform. If name is empty or the child isn't found it returns the given transform.
        /// </summary>
        public static Transform GetChild(string name, Transform t)
        {
            if (t != null && name != "")
            {
                var c = t.Find(name);
                if (c != null)
                {
                    return c;
                }
            }
            return t;
        }

        /// <summary>
        /// Get the GameObject of a child of given GameObject and name. If name is empty or the child isn't found it returns the given GameObject.
        /// </summary>
        public static GameObject GetChildObject(string name, GameObject obj)
        {
            if (obj != null && name != "")
            {
                var c = obj.transform.Find(name);
                if (c != null)
                {
                    return c.gameObject;
                }
            }
            return obj;
        }

        /// <summary>
        /// Mounts a child Transform to a parent Transform with the given goal. 
        /// Can be used to snap movement between objects such as character and weapon or similar.
        /// </summary>
        public static void Mount(Transform parent, Transform child, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, bool setScale, bool scaleAfterMount, Vector3 scale)
        {
            if (useRotation)
            {
                child.SetPositionAndRotation(localSpace.GetOffsetPosition(parent, positionOffset), Quaternion.Euler(parent.eulerAngles + rotationOffset));
            }
            else
            {
                child.position = localSpace.GetOffsetPosition(parent, positionOffset);
            }
            if (setScale && !scaleAfterMount)
            {
                child.localScale = scale;
            }
            child.SetParent(parent);
            if (setScale & scaleAfterMount)
            {
                child.localScale = scale;
            }
        }

        /// <summary>
        /// Get the position and rotation of a mount without moving the target. 
        /// Can be used to snap movement between objects such as character and weapon or similar.
        /// </summary>
        public static void GetMount(Transform parent, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, ref Vector3 pos, ref Vector3 rot)
        {
            pos = localSpace.GetOffsetPosition(parent, positionOffset);
            if (useRotation)
            {
                rot = parent.eulerAngles + rotationOffset;
            }
        }

        /// <summary>
        /// Place the child on the position and rotation offset of the parent in localspace.
        /// </summary>
        public static void Place(Transform parent, Transform child, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, bool setScale, Vector3 scale)
        {
            if (useRotation)
            {
                child.SetPositionAndRotation(localSpace.GetOffsetPosition(parent, positionOffset), Quaternion.Euler(parent.eulerAngles + rotationOffset));
            }
            else
            {
                child.position = localSpace.GetOffsetPosition(parent, positionOffset);
            }
            if (setScale)
            {
                child.localScale = scale;
            }
        }

        /// <summary>
        /// Gets the position and rotation on position and rotation offset of parent in localspace.
        /// </summary>
        public static void GetPlace(Transform parent, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, ref Vector3 pos, ref Vector3 rot)
        {
            pos = localSpace.GetOffsetPosition(parent, positionOffset);
            if (useRotation)
            {
                rot = parent.eulerAngles + rotationOffset;
            }
        }

        /// <summary>
        /// Gets the center position of the GameObjects.
        /// </summary>
        public static Vector3 GetCenterPosition(List<GameObject> list)
        {
            var v = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    v += list[i].transform.position;
                    vc++;
                }
            }
            if (vc > 0) {
                v /= vc;
            }
            return v;
        }

        /// <summary>
        /// Gets the center position of the Transforms.
        /// </summary>
        public static Vector3 GetCenterPosition(List<Transform> list)
        {
            var v = Vector3.zero;
            var vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    v += list[i].position;
                    vc++;
                }
            }
            if (vc > 0) {
                v /= vc;
            }
            return v;
        }

        /// <summary>
        /// Gets the average euler angles of the GameObjects.
        /// </summary>
        public static Vector3 GetAverageEulerAngles(List<GameObject> list)
        {
            var v = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    v += list[i].transform.eulerAngles;
                    vc++;
                }
            }
            if (vc > 0) {
                v /= vc;
            }
            return v;
        }

        /// <summary>
        /// Gets the average scale of the GameObjects.
        /// </summary>
        public static Vector3 GetAverageScale(List<GameObject> list)
        {
            var v = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    v += list[i].transform.localScale;
                    vc++;
                }
            }
            if (vc > 0) {
                v /= vc;
            }
            return v;
        }

        /// <summary>
        /// Sets the position and rotation to the center of the GameObjects.
        /// </summary>
        public static void SetCenterPosRot(Transform transform, List<GameObject> list)
        {
            var v = Vector3.zero;
            var r = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    v += list[i].transform.position;
                    r += list[i].transform.eulerAngles;
                    vc++;
                }
            }
            if (vc > 0) {
                v /= vc;
                r /= vc;
            }
            transform.SetPositionAndRotation(v, Quaternion.Euler(r));
        }

        /// <summary>
        /// Gets the position and rotation at the center of the GameObjects.
        /// </summary>
        public static void GetCenterPosRot(List<GameObject> list, ref Vector3 position, ref Vector3 rotation)
        {
            position = Vector3.zero;
            rotation = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    position += list[i].transform.position;
                    rotation += list[i].transform.eulerAngles;
                    vc++;
                }
            }
            if (vc > 0) {
                position /= vc;
                rotation /= vc;
            }
        }

        /// <summary>
        /// Returns the vector from a GameObjects transform/rigidbody/rigidbody2d. 
        /// Gets the vector differently, depending on TransformValue settings.
        /// </summary>
        public static Vector3 GetTransformValue(GameObject gameObject, TransformVectorOrigin origin, bool useChange, TransformChange transformChange)
        {
            var v = Vector3.zero;
            if (useChange)
            {
                var objChange = ComponentHelper.Get<ObjectChanges>(gameObject);
                if (objChange != null)
                {
                    if (origin == TransformVectorOrigin.Position)
                    {
                        v = objChange.PositionChange;
                    }
                    else if (TransformVectorOrigin.Rotation == origin)
                    {
                        v = objChange.RotationChange;
                    }
                    else if (TransformVectorOrigin.Scale == origin)
                    {
                        v = objChange.ScaleChange;
                    }
                    else if (TransformVectorOrigin.Up == origin)
                    {
                        v = gameObject.transform.up;
                    }
                    else if (TransformVectorOrigin.Down == origin)
                    {
                        v = -gameObject.transform.up;
                    }
                    else if (TransformVectorOrigin.Forward == origin)
                    {
                        v = gameObject.transform.forward;
                    }
                    else if (TransformVectorOrigin.Back == origin)
                    {
                        v = -gameObject.transform.forward;
                    }
                    else if (TransformVectorOrigin.Right == origin)
                    {
                        v = gameObject.transform.right;
                    }
                    else if (TransformVectorOrigin.Left == origin)
                    {
                        v = -gameObject.transform.right;
                    }
                    else if (TransformVectorOrigin.Velocity == origin)
                    {
                        var rb = gameObject.GetComponent<Rigidbody>();
                        if (rb != null)
                        {
                            v = rb.velocity;
                        }
                        else
                        {
                            var rb2 = gameObject.GetComponent<Rigidbody2D>();
                            if (rb2 != null)
                            {
                                v = rb2.velocity;
                            }
                        }
                    }
                    else if (TransformVectorOrigin.LocalPosition == origin) {
                        v = objChange.LocalPositionChange;
                    }
                    else if (TransformVectorOrigin.LocalRotation == origin) {
                        v = objChange.LocalRotationChange;
                    }
                }
            }
            else
            {
                if (origin == TransformVectorOrigin.Position)
                {
                    v = gameObject.transform.position;
                }
                else if (TransformVectorOrigin.Rotation == origin)
                {
                    v = gameObject.transform.eulerAngles;
                }
                else if (TransformVectorOrigin.Scale == origin)
                {
                    v = gameObject.transform.localScale;
                }
                else if (TransformVectorOrigin.Up == origin)
                {
                    v = gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Down == origin)
                {
                    v = -gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Forward == origin)
                {
                    v = gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Back == origin)
                {
                    v = -gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Right == origin)
                {
                    v = gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Left == origin)
                {
                    v = -gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Velocity == origin)
                {
                    var rb = gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        v = rb.velocity;
                    }
                    else
                    {
                        var rb2 = gameObject.GetComponent<Rigidbody2D>();
                        if (rb2 != null)
                        {
                            v = rb2.velocity;
                        }
                    }
                }
                else if (TransformVectorOrigin.LocalPosition == origin) {
                    v = gameObject.transform.localPosition;
                }
                else if (TransformVectorOrigin.LocalRotation == origin) {
                    v = gameObject.transform.localEulerAngles;
                }
            }
            if (transformChange != TransformChange.None)
            {
                v = VectorHelper.UseTransformChange(v, transformChange, gameObject);
            }
            return v;
        }

        /// <summary>
        /// Gets the average vector from a content of GameObjects' transform/rigidbody/rigidbody2d. 
        /// Gets the vector differently, depending on TransformValue settings.
        /// </summary>
        public static Vector3 GetTransformValueAverage(List<GameObject> gameObjects, TransformVectorOrigin origin, bool useChange, TransformChange transformChange)
        {
            var v = Vector3.zero;
            int vc = 0;
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (gameObjects[i] != null)
                {
                    vc++;
                    v += GetTransformValue(gameObjects[i], origin, useChange, transformChange);
                }
            }
            if (vc > 1) {
                v /= vc;
            }
            return v;
        }

        /// <summary>
        /// Gets a movement direction based on horizontal and vertical axis by mixing it with the transform forward and right positions.
        /// </summary>
        public static Vector3 GetDirectionJoystick(float horizontalAxis, float verticalAxis, Transform transform)
        {
            var f = transform.TransformDirection(Vector3.forward);
            f.y = 0;
            f = f.normalized;
            var r = new Vector3(f.z, 0, -f.x);
            return horizontalAxis * r + verticalAxis * f;
        }
    }
}
