/*
 * Wraps single material, physic material and 2D physics material assets so they can be edited,
 * loaded from saved data and overridden at runtime. Each kind is grouped into an ordered list that
 * hands out one entry per call. Each list owns an array of single wrappers and a private cursor.
 * Its getter reads the wrapper at the cursor, then moves the cursor forward or backward, or leaves
 * it for a fresh random pick on the next call. The setters rebuild the array from plain Unity
 * objects without resetting the cursor. The three list classes run the same logic over different
 * asset types, and the serializable resource classes at the end only bundle an asset array with a
 * flag.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Holds one material, either chosen as an asset source in the editor or assigned directly
    /// through the Material property.
    /// </summary>
    public class SchematicMaterialSingle : BaseData
    {
        [EditorHelp("Material", "Select the material you want to use.")]
        public AssetSource<Material> material = new AssetSource<Material>();

        /// <summary>
        /// Resolved material cache, filled from the asset source on the first read or set directly
        /// by the setter.
        /// </summary>
        Material usedMaterial;
        /// <summary>
        /// The getter converts the asset source to a Material on first use and keeps the result.
        /// Because Unity objects compare equal to null once destroyed, a destroyed cached material
        /// also makes the next read resolve the source again. Setting null makes the next read fall
        /// back to the asset source.
        /// </summary>
        public Material Material { get { if (usedMaterial == null) { usedMaterial = material; } return usedMaterial; } set { usedMaterial = value; } }

        /// <summary>
        /// The base class loads its data first, then the asset source gets the same data object
        /// with the "material" key so it can read its own entry.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }
    }

    /// <summary>
    /// Same pattern as the material wrapper above, for a PhysicMaterial: lazy resolution from the
    /// asset source, overridable through the setter.
    /// </summary>
    public class SchematicPhysicMaterialSingle : BaseData
    {
        [EditorHelp("Physic Material", "Select the physic material you want to use.")]
        public AssetSource<PhysicMaterial> material = new AssetSource<PhysicMaterial>();

        PhysicMaterial usedMaterial;
        public PhysicMaterial Material { get { if (usedMaterial == null) { usedMaterial = material; } return usedMaterial; } set { usedMaterial = value; } }

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }
    }

    /// <summary>
    /// Same pattern as the material wrapper above, for a PhysicsMaterial2D.
    /// </summary>
    public class SchematicPhysicsMaterial2DSingle : BaseData
    {
        [EditorHelp("Physic Material 2D", "Select the physic material 2D you want to use.")]
        public AssetSource<PhysicsMaterial2D> material = new AssetSource<PhysicsMaterial2D>();

        PhysicsMaterial2D usedMaterial;
        public PhysicsMaterial2D Material { get { if (usedMaterial == null) { usedMaterial = material; } return usedMaterial; } set { usedMaterial = value; } }

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }
    }

    /// <summary>
    /// Ordered list of material wrappers that returns one material per GetMaterial call, following
    /// useOrder. The cursor lives on the instance, so every caller sharing this object advances the
    /// same rotation.
    /// </summary>
    public class SchematicMaterial : BaseData
    {
        [EditorInfo(expandWidth = true)]
        [EditorHelp("Name", "The name of this material.\nWill only be displayed in the editor.")]
        public string name = "";
        /// <summary>
        /// Besides choosing the start, useOrder decides how the cursor moves after each read.
        /// Changing it later keeps the cursor where it is instead of restarting.
        /// </summary>
        [EditorHelp("Use Order", "Select the order in which the materials will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a material.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Material", "Adds a material.", "", "Remove", "Removes this material.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicMaterialSingle[] material = new SchematicMaterialSingle[1] { new SchematicMaterialSingle() };

        /// <summary>
        /// -1 means nothing has been read yet. The first GetMaterial call replaces it with 0 or the
        /// last index for the sequence orders. With Random it stays -1 until the first pick.
        /// </summary>
        int currentIndex = -1;

        /// <summary>
        /// Replaces every entry with a wrapper whose Material is set directly, so the wrappers'
        /// asset sources stay empty. mat must not be null, and an empty array makes GetMaterial
        /// return null. The cursor is not reset, so the rotation continues from its old position in
        /// the new array.
        /// </summary>
        public void SetMaterial(Material[] mat)
        {
            material = new SchematicMaterialSingle[mat.Length];
            for (int n = 0; n < mat.Length; n++)
            {
                material[n] = new SchematicMaterialSingle();
                material[n].Material = mat[n];
            }
        }

        /// <summary>
        /// Returns the material at the cursor and then advances it. Only the first call initializes
        /// the cursor; later calls rely on the wrap-around below to keep it in range.
        /// </summary>
        public Material GetMaterial()
        {
            if (material.Length > 0)
            {
                if (currentIndex == -1)
                {
                    if (useOrder == ResourceOrderType.InSequence)
                    {
                        currentIndex = 0;
                    }
                    else if (useOrder == ResourceOrderType.InReversedSequence)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                // Random overwrites the cursor on every call and skips both advance branches
                // below, so the stored index is just the last pick.
                if (useOrder == ResourceOrderType.Random)
                {
                    currentIndex = UnityWrapper.Range(0, material.Length);
                }
                Material ret = null;
                // The bounds check means a cursor left beyond a shortened array yields null
                // instead of throwing. An entry whose material resolves to null also yields null,
                // but the cursor still advances past it.
                if (currentIndex >= 0 && currentIndex < material.Length && material[currentIndex].Material != null)
                {
                    ret = material[currentIndex].Material;
                }
                // Example with 3 entries in sequence: the calls return entries 0, 1 and 2, and
                // after 2 the cursor becomes 3, fails the length check and wraps to 0.
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex++;
                    if (!(currentIndex < material.Length))
                    {
                        currentIndex = 0;
                    }
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex--;
                    if (currentIndex < 0)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                return ret;
            }
            // An empty list returns null and leaves the cursor untouched.
            return null;
        }
    }

    /// <summary>
    /// Physic material counterpart of the material list, with identical cursor handling for
    /// in-sequence, reversed and random orders.
    /// </summary>
    public class SchematicPhysicMaterial : BaseData
    {
        [EditorInfo(expandWidth = true)]
        [EditorHelp("Name", "The name of this physic material.\nWill only be displayed in the editor.")]
        public string name = "";
        [EditorHelp("Use Order", "Select the order in which the physic materials will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a physic material.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Physic Material", "Adds a physic material.", "", "Remove", "Removes this physic material.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicPhysicMaterialSingle[] material = new SchematicPhysicMaterialSingle[1] { new SchematicPhysicMaterialSingle() };

        int currentIndex = -1;

        /// <summary>
        /// Rebuilds the entries from the given physic materials without resetting the cursor. The
        /// array must not be null.
        /// </summary>
        public void SetPhysicMaterial(PhysicMaterial[] mat)
        {
            material = new SchematicPhysicMaterialSingle[mat.Length];
            for (int n = 0; n < mat.Length; n++)
            {
                material[n] = new SchematicPhysicMaterialSingle();
                material[n].Material = mat[n];
            }
        }

        /// <summary>
        /// Same read-then-advance logic as GetMaterial: the entry at the cursor, or null when the
        /// index is out of range or the entry is empty. An empty list returns null.
        /// </summary>
        public PhysicMaterial GetPhysicMaterial()
        {
            if (material.Length > 0)
            {
                if (currentIndex == -1)
                {
                    if (useOrder == ResourceOrderType.InSequence)
                    {
                        currentIndex = 0;
                    }
                    else if (useOrder == ResourceOrderType.InReversedSequence)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                if (useOrder == ResourceOrderType.Random)
                {
                    currentIndex = UnityWrapper.Range(0, material.Length);
                }
                PhysicMaterial ret = null;
                if (currentIndex >= 0 && currentIndex < material.Length && material[currentIndex].Material != null)
                {
                    ret = material[currentIndex].Material;
                }
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex++;
                    if (!(currentIndex < material.Length))
                    {
                        currentIndex = 0;
                    }
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex--;
                    if (currentIndex < 0)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// 2D physics material counterpart of the material list, with identical cursor handling.
    /// </summary>
    public class SchematicPhysicsMaterial2D : BaseData
    {
        [EditorInfo(expandWidth = true)]
        [EditorHelp("Name", "The name of this physics material 2D.\nWill only be displayed in the editor.")]
        public string name = "";
        [EditorHelp("Use Order", "Select the order in which the physics material 2Ds will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a physics material 2D.")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [EditorArray(true, "Add Physics Material 2D", "Adds a physics material 2D.", "", "Remove", "Removes this physics material 2D.", "", noRemoveCount = 1, isCopy = true, isMove = true)]
        public SchematicPhysicsMaterial2DSingle[] material = new SchematicPhysicsMaterial2DSingle[1] { new SchematicPhysicsMaterial2DSingle() };

        int currentIndex = -1;

        /// <summary>
        /// Rebuilds the entries from the given 2D physics materials without resetting the cursor.
        /// The array must not be null.
        /// </summary>
        public void SetPhysicsMaterial2D(PhysicsMaterial2D[] mat)
        {
            material = new SchematicPhysicsMaterial2DSingle[mat.Length];
            for (int n = 0; n < mat.Length; n++)
            {
                material[n] = new SchematicPhysicsMaterial2DSingle();
                material[n].Material = mat[n];
            }
        }

        /// <summary>
        /// Same read-then-advance logic as GetMaterial, returning null for an empty list, an
        /// out-of-range cursor or an empty entry.
        /// </summary>
        public PhysicsMaterial2D GetPhysicsMaterial2D()
        {
            if (material.Length > 0)
            {
                if (currentIndex == -1)
                {
                    if (useOrder == ResourceOrderType.InSequence)
                    {
                        currentIndex = 0;
                    }
                    else if (useOrder == ResourceOrderType.InReversedSequence)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                if (useOrder == ResourceOrderType.Random)
                {
                    currentIndex = UnityWrapper.Range(0, material.Length);
                }
                PhysicsMaterial2D ret = null;
                if (currentIndex >= 0 && currentIndex < material.Length && material[currentIndex].Material != null)
                {
                    ret = material[currentIndex].Material;
                }
                if (useOrder == ResourceOrderType.InSequence)
                {
                    currentIndex++;
                    if (!(currentIndex < material.Length))
                    {
                        currentIndex = 0;
                    }
                }
                else if (useOrder == ResourceOrderType.InReversedSequence)
                {
                    currentIndex--;
                    if (currentIndex < 0)
                    {
                        currentIndex = material.Length - 1;
                    }
                }
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// Serializable so Unity stores the material array and flag as part of the object that holds
    /// this class as a field.
    /// </summary>
    [System.Serializable]
    public class MachineMaterialResource
    {
        public Material[] materials;
        public bool useOwn = false;
    }

    /// <summary>
    /// Serializable holder for a physic material array and a flag, stored with its owning object.
    /// </summary>
    [System.Serializable]
    public class MachinePhysicMaterialResource
    {
        public PhysicMaterial[] materials;
        public bool useOwn = false;
    }

    /// <summary>
    /// Serializable holder for a 2D physics material array and a flag, stored with its owning
    /// object.
    /// </summary>
    [System.Serializable]
    public class MachinePhysicsMaterial2DResource
    {
        public PhysicsMaterial2D[] materials;
        public bool useOwn = false;
    }
}
