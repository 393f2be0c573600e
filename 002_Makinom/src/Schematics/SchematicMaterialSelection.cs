/*
 * Resolves a material, physic material or 2D physics material either from an asset set on the
 * selector itself or from the schematic's own indexed resources. An ID of 0 selects the local
 * asset, and any higher value n selects schematic entry n − 1, so the resource indices are shifted
 * by one. The asset field is only laid out in the editor while the ID is 0. ToString follows the
 * same split to describe the choice.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicMaterialSelection : BaseData, ICustomVisualization
    {
        /// <summary>
        /// 0 selects the asset below; n above 0 refers to schematic material n − 1.
        /// </summary>
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150.0f, isTabPopup = true, tabPopupID = 8)]
        [EditorHelp("Material", "Select the material that will be used.")]
        public int materialID = 0;
        /// <summary>
        /// The layout condition on materialID 0 shows this asset field only when the local asset is
        /// selected.
        /// </summary>
        [EditorInfo(indent = true)]
        [EditorLayout("materialID", 0, endCheckGroup = true)]
        [EditorHelp("Material Asset", "Select the material asset that will be used.")]
        public AssetSource<Material> material = new AssetSource<Material>();

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }

        /// <summary>
        /// Example: materialID 3 asks the schematic for material 2. With 0, the asset source is
        /// converted to a Material directly and the schematic is not touched.
        /// </summary>
        public Material GetMaterial(Schematic schematic)
        {
            if (materialID == 0)
            {
                return material;
            }
            else
            {
                return schematic.GetMaterial(materialID - 1);
            }
        }

        /// <summary>
        /// Example: materialID 3 gives "Material 2", matching the index used in GetMaterial. With 0
        /// it shows the asset source's own text.
        /// </summary>
        public override string ToString()
        {
            return materialID == 0 ? material.ToString() : "Material " + (materialID - 1);
        }
    }

    public class SchematicPhysicMaterialSelection : BaseData, ICustomVisualization
    {
        /// <summary>
        /// 0 selects the local physic material asset; n above 0 refers to schematic physic material
        /// n − 1.
        /// </summary>
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150.0f, isTabPopup = true, tabPopupID = 9)]
        [EditorHelp("Physic Material", "Select the physic material that will be used.")]
        public int materialID = 0;
        [EditorInfo(indent = true)]
        [EditorLayout("materialID", 0, endCheckGroup = true)]
        [EditorHelp("Physic Material Asset", "Select the physic material asset that will be used.")]
        public AssetSource<PhysicMaterial> material = new AssetSource<PhysicMaterial>();

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }

        /// <summary>
        /// Returns the local asset for ID 0, otherwise the schematic's physic material at
        /// materialID − 1.
        /// </summary>
        public PhysicMaterial GetPhysicMaterial(Schematic schematic)
        {
            if (materialID == 0)
            {
                return material;
            }
            else
            {
                return schematic.GetPhysicMaterial(materialID - 1);
            }
        }

        public override string ToString()
        {
            return materialID == 0 ? material.ToString() : "Physic Material " + (materialID - 1);
        }
    }

    public class SchematicPhysicsMaterial2DSelection : BaseData, ICustomVisualization
    {
        /// <summary>
        /// 0 selects the local 2D physics material asset; n above 0 refers to schematic entry n −
        /// 1.
        /// </summary>
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150.0f, isTabPopup = true, tabPopupID = 10)]
        [EditorHelp("Physics Material 2D", "Select the physics material 2D that will be used.")]
        public int materialID = 0;
        [EditorInfo(indent = true)]
        [EditorLayout("materialID", 0, endCheckGroup = true)]
        [EditorHelp("Physics Material 2D Asset", "Select the physics material 2D asset that will be used.")]
        public AssetSource<PhysicsMaterial2D> material = new AssetSource<PhysicsMaterial2D>();

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            material.Upgrade(data, "material");
        }

        /// <summary>
        /// Returns the local asset for ID 0, otherwise the schematic's 2D physics material at
        /// materialID − 1.
        /// </summary>
        public PhysicsMaterial2D GetPhysicsMaterial2D(Schematic schematic)
        {
            if (materialID == 0)
            {
                return material;
            }
            else
            {
                return schematic.GetPhysicsMaterial2D(materialID - 1);
            }
        }

        public override string ToString()
        {
            return materialID == 0 ? material.ToString() : "Physics Material 2D " + (materialID - 1);
        }
    }
}
