/*
 * Hands out GameObjects from a list of prefab entries in sequence, reversed sequence or random
 * order. It can return the prefab itself or spawn an instance of it, and it keeps a record of
 * spawned objects so later calls can fetch, forget or destroy them. GetNextPrefab and SpawnPrefab
 * share one cursor, currentIndex, so mixing the two advances the same sequence. Spawned objects
 * are kept in two parallel lists, holding each object and the entry index it came from, and every
 * add and remove keeps them aligned. Entry pooling flags are only set by CheckPooling, so it must
 * run after the prefabs are set or cleared before pooled spawning takes effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics
{

    public class SchematicPrefab : BaseData
    {
        [EditorHelp("Name", "The name of this prefab.\nWill only be displayed in the editor.")]
        [EditorInfo(expandWidth = true)]
        public string name = "";
        [EditorHelp("Use Order", "Select the order in which the prefabs will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a prefab.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Prefab", "Adds a prefab.", "", "Remove", "Removes this prefab.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicPrefabSingle[] prefab = new SchematicPrefabSingle[] { new SchematicPrefabSingle() };

        /// <summary>
        /// Objects recorded by SpawnPrefab (when keepReference is true) and by AddSpawnedPrefab, in
        /// the order they were added; the list itself comes from the game object list pool.
        /// </summary>
        private List<GameObject> spawnedPrefabs = Maki.Pooling.GameObjectLists.Get();
        /// <summary>
        /// Parallel to spawnedPrefabs: for each recorded object, the prefab entry it was spawned
        /// from, or -1 when it was added from outside; Destroy uses it to choose between
        /// deactivating and destroying.
        /// </summary>
        private List<int> spawnedIndex = new List<int>();
        /// <summary>
        /// Position of the next entry to use; -1 means not started yet, so the first call places it
        /// at 0 or at the last entry depending on useOrder.
        /// </summary>
        private int currentIndex = -1;

        public SchematicPrefab() { }

        /// <summary>
        /// Forgets every recorded object without touching the objects themselves and resets each
        /// entry's pooling flag to false, so spawns instantiate rather than use the pool until
        /// CheckPooling runs again.
        /// </summary>
        public void Clear()
        {
            spawnedPrefabs.Clear();
            spawnedIndex.Clear();

            for (int i = 0; i < prefab.Length; i++)
            {
                prefab[i].Clear();
            }
        }

        /// <summary>
        /// Lets each entry recompute whether its prefab is pooled; SpawnPrefab and Destroy read
        /// that flag, so this belongs after any change to the prefabs.
        /// </summary>
        public void CheckPooling()
        {
            for (int i = 0; i < prefab.Length; i++)
            {
                prefab[i].CheckPooling();
            }
        }

        /// <summary>
        /// Replaces all entries with one per given object, restarts the sequence and rechecks
        /// pooling; an empty array leaves no entries, so later lookups return null.
        /// </summary>
        public void SetPrefab(GameObject[] obj)
        {
            prefab = new SchematicPrefabSingle[obj.Length];
            currentIndex = -1;

            for (int i = 0; i < obj.Length; i++)
            {
                prefab[i] = new SchematicPrefabSingle();
                prefab[i].Prefab = obj[i];
            }

            CheckPooling();
        }

        /// <summary>
        /// Returns the current entry's prefab asset without spawning it, then moves the cursor.
        /// With three entries In Sequence calls return entries 0, 1, 2, 0 and so on, and In
        /// Reversed Sequence 2, 1, 0, 2. An entry with no prefab yields null but the cursor still
        /// moves.
        /// </summary>
        public GameObject GetNextPrefab()
        {
            if (prefab.Length == 0)
            {
                return null;
            }

            // The start position is set only once; later calls keep the advanced cursor.
            if (currentIndex == -1)
            {
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex = prefab.Length - 1;
                }
            }

            // Random mode picks a fresh position on every call and ignores the stored one; the
            // bounds check below covers any value outside the array.
            if (useOrder == ResourceOrderType.Random)
            {
                currentIndex = UnityWrapper.Range(0, prefab.Length);
            }

            GameObject newGameObject = null;

            if (currentIndex >= 0 && currentIndex < prefab.Length && prefab[currentIndex].Prefab != null)
            {
                newGameObject = prefab[currentIndex].Prefab;
            }

            // In Random mode the cursor stays where it was picked.
            if (useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;

                // Wraps back to the first entry after the last one.
                if (currentIndex >= prefab.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (useOrder == ResourceOrderType.InReversedSequence)
            {
                currentIndex--;

                if (currentIndex < 0)
                {
                    currentIndex = prefab.Length - 1;
                }
            }

            return newGameObject;
        }

        /// <summary>
        /// Same cursor handling as GetNextPrefab, but creates an instance at position and rotation
        /// instead of returning the asset; an entry without a prefab spawns nothing and returns
        /// null.
        /// </summary>
        public GameObject SpawnPrefab(Vector3 position, Vector3 rotation, bool keepReference)
        {
            if (prefab.Length == 0)
            {
                return null;
            }

            if (currentIndex == -1)
            {
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex = prefab.Length - 1;
                }
            }

            if (useOrder == ResourceOrderType.Random)
            {
                currentIndex = UnityWrapper.Range(0, prefab.Length);
            }

            GameObject newGameObject = null;

            if (currentIndex >= 0 && currentIndex < prefab.Length && prefab[currentIndex].Prefab != null)
            {
                // Pooled entries take an instance from the pool; all others are instantiated.
                newGameObject = prefab[currentIndex].IsPooled
                ? Maki.Pooling.Get(prefab[currentIndex].Prefab, position, rotation)
                : TransformHelper.Instantiate(prefab[currentIndex].Prefab, position, rotation);

                // Only recorded objects can later be looked up, removed or destroyed by index; the
                // entry index stored with each one lets Destroy deactivate pooled instances.
                if (keepReference)
                {
                    spawnedPrefabs.Add(newGameObject);
                    spawnedIndex.Add(currentIndex);
                }
            }

            if (useOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;

                if (currentIndex >= prefab.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (useOrder == ResourceOrderType.InReversedSequence)
            {
                currentIndex--;

                if (currentIndex < 0)
                {
                    currentIndex = prefab.Length - 1;
                }
            }

            return newGameObject;
        }

        /// <summary>
        /// Records an object that was not spawned here; its entry index of -1 means Destroy always
        /// destroys it rather than deactivating it.
        /// </summary>
        public void AddSpawnedPrefab(GameObject gameObject)
        {
            spawnedPrefabs.Add(gameObject);
            spawnedIndex.Add(-1);
        }

        /// <summary>
        /// index -1 returns the first non-null recorded object, -2 the last recorded one even if it
        /// is null, and any other value the object at that position; an empty list or an
        /// out-of-range index gives null.
        /// </summary>
        public GameObject GetFirstSpawnedPrefab(int index)
        {
            if (index == -1)
            {
                for (int i = 0; i < spawnedPrefabs.Count; i++)
                {
                    if (spawnedPrefabs[i] != null)
                    {
                        return spawnedPrefabs[i];
                    }
                }
            }
            else if (index == -2)
            {
                if (spawnedPrefabs.Count > 0)
                {
                    return spawnedPrefabs[spawnedPrefabs.Count - 1];
                }
            }
            else
            {
                if (index >= 0 && index < spawnedPrefabs.Count)
                {
                    return spawnedPrefabs[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same index rules as GetFirstSpawnedPrefab, but always returns a new list taken
        /// from the game object list pool; -1 copies every recorded object including null ones, and
        /// the list is empty when nothing matches.
        /// </summary>
        public List<GameObject> GetSpawnedPrefab(int index)
        {
            List<GameObject> copy = Maki.Pooling.GameObjectLists.Get();

            if (index == -1)
            {
                copy.AddRange(spawnedPrefabs);
            }
            else if (index == -2)
            {
                if (spawnedPrefabs.Count > 0)
                {
                    copy.Add(spawnedPrefabs[spawnedPrefabs.Count - 1]);
                }
            }
            else
            {
                if (index >= 0 && index < spawnedPrefabs.Count)
                {
                    copy.Add(spawnedPrefabs[index]);
                }
            }

            return copy;
        }

        /// <summary>
        /// Drops references only, and the objects stay in the scene. -1 forgets all of them, -2 the
        /// last one and any other index the one at that position; invalid indices do nothing.
        /// </summary>
        public void RemovePrefab(int index)
        {
            if (index == -1)
            {
                spawnedPrefabs.Clear();
                spawnedIndex.Clear();
            }
            else if (index == -2)
            {
                // -2 becomes the last position; with an empty list that is -1, and the check below
                // skips the removal.
                index = spawnedPrefabs.Count - 1;

                if (index >= 0 && index < spawnedPrefabs.Count)
                {
                    spawnedPrefabs.RemoveAt(index);
                    // Removing at the same position from both lists keeps each object paired with
                    // its entry index.
                    spawnedIndex.RemoveAt(index);
                }
            }
            else if (index >= 0 && index < spawnedPrefabs.Count)
            {
                spawnedPrefabs.RemoveAt(index);
                spawnedIndex.RemoveAt(index);
            }
        }

        /// <summary>
        /// Destroys or deactivates the selected recorded objects after time seconds and then
        /// forgets them, with the same index rules as RemovePrefab; null entries are skipped but
        /// still removed from the lists.
        /// </summary>
        public void DestroyPrefab(int index, float time)
        {
            if (index == -1)
            {
                for (int i = 0; i < spawnedPrefabs.Count; i++)
                {
                    if (spawnedPrefabs[i] != null)
                    {
                        Destroy(spawnedPrefabs[i], spawnedIndex[i], time);
                    }
                }

                spawnedPrefabs.Clear();
                spawnedIndex.Clear();
            }
            else if (index == -2)
            {
                index = spawnedPrefabs.Count - 1;

                if (index >= 0 && index < spawnedPrefabs.Count)
                {
                    if (spawnedPrefabs[index] != null)
                    {
                        Destroy(spawnedPrefabs[index], spawnedIndex[index], time);
                    }

                    spawnedPrefabs.RemoveAt(index);
                    spawnedIndex.RemoveAt(index);
                }
            }
            else if (index >= 0 && index < spawnedPrefabs.Count)
            {
                if (spawnedPrefabs[index] != null)
                {
                    Destroy(spawnedPrefabs[index], spawnedIndex[index], time);
                }

                spawnedPrefabs.RemoveAt(index);
                spawnedIndex.RemoveAt(index);
            }
        }

        /// <summary>
        /// An object is only deactivated when its entry index is valid, that entry is pooled and
        /// the pool confirms the object belongs to that prefab; anything else is destroyed. A time
        /// above zero delays either action, and zero or less acts at once.
        /// </summary>
        private void Destroy(GameObject gameObject, int index, float time)
        {
            if (index >= 0 && index < prefab.Length && prefab[index].IsPooled && Maki.Pooling.IsPooled(prefab[index].Prefab, gameObject))
            {
                if (time > 0)
                {
                    // The delayed deactivation runs as a coroutine started through Maki.
                    Maki.StartCoroutine(DeactivateAfterTime(gameObject, time));
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (time > 0)
                {
                    TransformHelper.Destroy(gameObject, time);
                }
                else
                {
                    TransformHelper.Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// Waits time seconds and then deactivates the object instead of destroying it.
        /// </summary>
        private IEnumerator DeactivateAfterTime(GameObject gameObject, float time)
        {
            yield return new WaitForSeconds(time);
            gameObject.SetActive(false);
        }
    }
}
