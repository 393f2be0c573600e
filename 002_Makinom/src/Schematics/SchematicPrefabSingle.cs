/*
 * Wraps one prefab asset with an override object and a cached flag saying whether the prefab is
 * registered with the game object pool; the flag stays false until CheckPooling runs and goes back
 * to false on Clear.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicPrefabSingle : BaseData
    {
        /// <summary>
        /// Override or cached copy of the asset; SchematicPrefab.SetPrefab writes it directly.
        /// </summary>
        private GameObject usedPrefab;
        [EditorHelp("Prefab", "Select the prefab you want to use.")]
        public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
        [EditorHelp("Use Pooling", "This prefab will try to get an instance from the game object pool.\nIf the prefab is added to the pooling settings (found in 'Game Settings'), a already created game object from the object pool will be used.\nIf the prefab isn't added to the pooling settings or no pooled object is free, a new object will be created.\nWhen using pooling, the game object will only be disabled when using 'Destroy Prefab' nodes - using 'Destroy Object' will destroy the game object.")]
        public bool usePooling = true;

        private bool isPooled = false;

        public SchematicPrefabSingle() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            prefab.Upgrade(data, "prefab");
        }

        public void Clear()
        {
            isPooled = false;
        }

        /// <summary>
        /// While the cache is null, each read fills it from the asset through its implicit
        /// conversion; a value set here takes the asset's place for later reads.
        /// </summary>
        public GameObject Prefab
        {
            get
            {
                if (usedPrefab == null)
                {
                    usedPrefab = prefab;
                }

                return usedPrefab;
            }
            set { usedPrefab = value; }
        }

        public void CheckPooling()
        {
            // True only when pooling is enabled, a prefab is present and the pool reports that
            // prefab as pooled.
            isPooled = usePooling && Prefab != null && Maki.Pooling.IsPooled(Prefab);
        }

        public bool IsPooled
        {
            get { return isPooled; }
        }
    }
}
