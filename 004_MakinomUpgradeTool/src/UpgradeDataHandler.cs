/*
 * Upgrades a Makinom 1 project to Makinom 2 inside the Unity editor. Upgrade loads the old project
 * into Makinom.Maki and creates a new MakinomProjectAsset for Maki. It then creates one empty new
 * asset for each old data entry, converts global settings and entries through
 * UpgradeDataSerializer, and finally rewrites schematics, prefabs and build-list scenes. The new
 * assets are kept in per-type lists indexed like the old data, and the static GetAsset,
 * GetAssetSelection and GetNewSchematic methods map an old data type and index, or an old
 * schematic asset, to its new counterpart through the last constructed instance. All steps share
 * one try block, so any exception is logged and turns into FinishedFail.
 */
using GamingIsLove.Makinom;
using GamingIsLove.Makinom.Editor;
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MakinomUpgradeTool
{
    /// <summary>
    /// Its static members read the static instance field, so an UpgradeDataHandler must be
    /// constructed before Project, DataHandler or any static lookup is used; otherwise they throw
    /// NullReferenceException.
    /// </summary>
    public class UpgradeDataHandler
    {
        #region Members

        /// <summary>
        /// Set by the constructor, so the most recently constructed handler is the one every static
        /// member reads.
        /// </summary>
        private static UpgradeDataHandler instance;

        /// <summary>
        /// Created in Upgrade after the new project is initialized; AddAssets draws new assets from
        /// it and SaveChanges writes them all at the end. DataHandler returns null before that
        /// point.
        /// </summary>
        private EditorDataHandler dataHandler;

        /// <summary>
        /// Stays null until Upgrade runs, so Project returns null before then.
        /// </summary>
        private MakinomProjectAsset newProject;

        /// <summary>
        /// Each list holds the new assets for one data type in the old data's order, so position i
        /// is the new asset for old index i. For example, three old languages give language entries
        /// at 0, 1 and 2.
        /// </summary>
        public List<LanguageAsset> language = new List<LanguageAsset>();
        public List<GameStateAsset> gameState = new List<GameStateAsset>();
        public List<GameStateConditionTemplateAsset> gameStateConditionTemplate = new List<GameStateConditionTemplateAsset>();
        public List<InputKeyAsset> inputKey = new List<InputKeyAsset>();
        public List<SoundTypeAsset> soundType = new List<SoundTypeAsset>();
        public List<SoundTemplateAsset> soundTemplate = new List<SoundTemplateAsset>();
        public List<PortraitTypeAsset> portraitType = new List<PortraitTypeAsset>();
        public List<AnimationTemplateAsset> animationTemplate = new List<AnimationTemplateAsset>();
        public List<VariableConditionTemplateAsset> variableConditionTemplate = new List<VariableConditionTemplateAsset>();
        public List<VariableChangeTemplateAsset> variableChangeTemplate = new List<VariableChangeTemplateAsset>();
        public List<FormulaTypeAsset> formulaType = new List<FormulaTypeAsset>();
        public List<FormulaAsset> formula = new List<FormulaAsset>();
        public List<MachineTypeAsset> machineType = new List<MachineTypeAsset>();
        public List<MachineTemplateAsset> machineTemplate = new List<MachineTemplateAsset>();
        public List<CameraPositionAsset> cameraPosition = new List<CameraPositionAsset>();
        public List<MusicClipAsset> musicClip = new List<MusicClipAsset>();
        public List<GlobalMachineAsset> globalMachine = new List<GlobalMachineAsset>();
        public List<SceneObjectTypeAsset> sceneObjectType = new List<SceneObjectTypeAsset>();
        public List<SceneObjectAsset> sceneObject = new List<SceneObjectAsset>();
        public List<PoolAsset> pool = new List<PoolAsset>();
        public List<UILayerAsset> uiLayer = new List<UILayerAsset>();
        public List<UILayoutAsset> uiLayout = new List<UILayoutAsset>();
        public List<UIBoxAsset> uiBox = new List<UIBoxAsset>();
        public List<HUDAsset> hud = new List<HUDAsset>();
        public List<PluginAsset> plugin = new List<PluginAsset>();

        /// <summary>
        /// Keys are the old schematic assets and values the new ones that replace them. Entries
        /// come from the schematic scan in Upgrade and from GetNewSchematic. The dictionary is
        /// never cleared, so a second Upgrade on the same instance hits an existing key in
        /// schematics.Add, which throws and returns FinishedFail.
        /// </summary>
        public Dictionary<MakinomSchematicAsset, GamingIsLove.Makinom.MakinomSchematicAsset> schematics = new Dictionary<MakinomSchematicAsset, GamingIsLove.Makinom.MakinomSchematicAsset>();

        #endregion

        public UpgradeDataHandler()
        {
            instance = this;
        }

        /// <summary>
        ///  Gets the currently created Makinom 2 project instance
        /// </summary>
        public static MakinomProjectAsset Project
        {
            get { return instance.newProject; }
        }

        /// <summary>
        ///  Gets the current Editor Data Handler related to the project to upgrade and its data
        /// </summary>
        public static EditorDataHandler DataHandler
        {
            get { return instance.dataHandler; }
        }

        /// <summary>
        ///  Upgrades a project and its data from Makinom 1 to 2.
        /// </summary>
        /// <param name="project"> The Makinom 1 project to upgrade </param>
        /// <param name="debug"> Enables debugging and extended output</param>
        /// <param name="deleteOldSchematics"> Shoud the old schematics be deleted after the process or just renamed.</param>
        /// <returns> Whether the process finished sucessfully or failed</returns>
        public UpgradeResult Upgrade(ProjectAsset project, bool debug, bool deleteOldSchematics)
        {
            try
            {
                // From here to the end of the try block, any exception is caught below. Assets and
                // scenes written before the failure are not undone.
                if(debug) Debug.Log("Starting project upgrade");
                // Mekae sure that the Makinom singletons are loaded with our main project
                if (Makinom.Maki.Initialized) Makinom.Maki.Initialize(ScriptableObject.CreateInstance<ProjectAsset>());
                Makinom.Maki.Initialize(project);

                // Create the Makinom 2 project asset
                if (debug) Debug.Log("Creating Makinom 2 project asset");
                newProject = ScriptableObject.CreateInstance<MakinomProjectAsset>();
                // SaveTime uses DateTime.Now.ToString(), so it is local time in the current
                // culture's format.
                newProject.Version = Maki.VERSION;
                newProject.SaveTime = DateTime.Now.ToString();

                // Create the data directory if it doesn't already exist
                if (!System.IO.Directory.Exists(MakinomAssetHelper.DATA_PATH))
                    System.IO.Directory.CreateDirectory(MakinomAssetHelper.DATA_PATH);
                // Save the new project asset and set it as the current project
                AssetDatabase.CreateAsset(newProject, MakinomAssetHelper.PROJECT_PATH);
                // Mark the old project asset dirty to save it
                EditorUtility.SetDirty(project);
                AssetDatabase.SaveAssets();
                // From here on, unqualified Maki works on the new project, while Makinom.Maki
                // still holds the old project loaded above. The new asset exists at PROJECT_PATH
                // before this call.
                Maki.Initialize(newProject);

                // Create a new data handler
                dataHandler = new EditorDataHandler();

                // Create all data assets
                if (debug) Debug.Log("Creating new data assets");
                // Every list is filled with empty assets before any GetDataObject call below.
                // Because of that, index lookups through GetAsset and GetAssetSelection can find
                // any entry, even one whose own data is converted later.
                AddAssets<LanguageAsset, Language>(Makinom.Maki.Languages.Count, language);
                // Nine of the lists are handed to the matching new Maki collection through
                // SetAssets; the rest are reachable only through this class's lists.
                Maki.Languages.SetAssets(language, false);
                AddAssets<GameStateAsset, GameState>(Makinom.Maki.GameStates.Count, gameState);
                Maki.GameStates.SetAssets(gameState, false);
                AddAssets<GameStateConditionTemplateAsset, GameStateConditionTemplate>(Makinom.Maki.GameStateConditionTemplates.Count, gameStateConditionTemplate);
                AddAssets<InputKeyAsset, InputKey>(Makinom.Maki.InputKeys.Count, inputKey);
                Maki.InputKeys.SetAssets(inputKey, false);
                AddAssets<SoundTypeAsset, SoundType>(Makinom.Maki.SoundTypes.Count, soundType);
                AddAssets<SoundTemplateAsset, SoundTemplate>(Makinom.Maki.SoundTemplates.Count, soundTemplate);
                AddAssets<PortraitTypeAsset, PortraitType>(Makinom.Maki.PortraitTypes.Count, portraitType);
                AddAssets<AnimationTemplateAsset, AnimationTemplate>(Makinom.Maki.AnimationTemplates.Count, animationTemplate);
                AddAssets<VariableConditionTemplateAsset, VariableConditionTemplate>(Makinom.Maki.VariableConditionTemplates.Count, variableConditionTemplate);
                AddAssets<VariableChangeTemplateAsset, VariableChangeTemplate>(Makinom.Maki.VariableChangeTemplates.Count, variableChangeTemplate);
                AddAssets<FormulaTypeAsset, FormulaType>(Makinom.Maki.FormulaTypes.Count, formulaType);
                AddAssets<FormulaAsset, Formula>(Makinom.Maki.Formulas.Count, formula);
                AddAssets<MachineTypeAsset, MachineTypeSetting>(Makinom.Maki.MachineTypes.Count, machineType);
                AddAssets<MachineTemplateAsset, MachineTemplate>(Makinom.Maki.MachineTemplates.Count, machineTemplate);
                AddAssets<CameraPositionAsset, CameraPosition>(Makinom.Maki.CameraPositions.Count, cameraPosition);
                AddAssets<MusicClipAsset, MusicClipSetting>(Makinom.Maki.MusicClips.Count, musicClip);
                Maki.MusicClips.SetAssets(musicClip, false);
                AddAssets<GlobalMachineAsset, GlobalMachine>(Makinom.Maki.GlobalMachines.Count, globalMachine);
                Maki.GlobalMachines.SetAssets(globalMachine, false);
                AddAssets<SceneObjectTypeAsset, SceneObjectType>(Makinom.Maki.SceneObjectTypes.Count, sceneObjectType);
                AddAssets<SceneObjectAsset, SceneObject>(Makinom.Maki.SceneObjects.Count, sceneObject);
                AddAssets<PoolAsset, PoolSetting>(Makinom.Maki.Pools.Count, pool);
                AddAssets<UILayerAsset, UILayerSetting>(Makinom.Maki.GUILayers.Count, uiLayer);
                Maki.UILayers.SetAssets(uiLayer, false);
                AddAssets<UILayoutAsset, UILayoutSetting>(Makinom.Maki.GUILayouts.Count, uiLayout);
                Maki.UILayouts.SetAssets(uiLayout, false);
                AddAssets<UIBoxAsset, UIBoxSetting>(Makinom.Maki.GUIBoxes.Count, uiBox);
                AddAssets<HUDAsset, HUDSetting>(Makinom.Maki.HUDs.Count, hud);
                Maki.HUDs.SetAssets(hud, false);
                AddAssets<PluginAsset, PluginSetting>(Makinom.Maki.Plugins.Count, plugin);
                Maki.Plugins.SetAssets(plugin, false);

                // Create all schematic assets
                if (debug) Debug.Log("Creating new schematic assets");
                // Each old schematic gets a fresh new asset up front, so GetNewSchematic can
                // return the same target to any conversion that refers to that schematic.
                List<MakinomSchematicAsset> schms = Makinom.Editor.MakinomAssetHelper.GetAllSchematics();
                for (int i = 0; i < schms.Count; i++)
                {
                    // Create the schematic asset
                    GamingIsLove.Makinom.MakinomSchematicAsset a = ScriptableObject.CreateInstance<GamingIsLove.Makinom.MakinomSchematicAsset>();
                    a.Version = Maki.VERSION;
                    a.SaveTime = DateTime.Now.ToString();

                    // Store the associated Makinom 2 schematic for later usage
                    schematics.Add(schms[i], a);
                }

                // Upgrade all data
                if (debug) Debug.Log("Upgrading project data");
                // The new GameControls is built from both old GameControls and old
                // GameSettings.player. Old MenuSettings feeds both UISystem and UISettings, and
                // the save game menu has its own converter.
                Maki.GameControls.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.GameControls));
                // These nested SetData calls follow GameControls.SetData, so they act on the
                // objects that call left in place.
                Maki.GameControls.controlSettings.collisionCamera.settings.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.GameControls.controlSettings.collisionCamera));
                Maki.GameControls.player.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.GameSettings.player));
                // GameSettings is converted here, before the saves below read its encryptData
                // flag, so the old project's encryption choice carries over.
                Maki.GameSettings.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.GameSettings));
                Maki.UIBoxes.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.GUIBoxes));
                Maki.SaveGameSettings.SetData(UpgradeDataSerializer.UpgradeSaveGameMenuSettings(Makinom.Maki.SaveGameMenu));
                Maki.UISystem.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.MenuSettings));
                Maki.UISettings.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.MenuSettings));
                Maki.TextCodes.SetData(UpgradeDataSerializer.GetDataObject(Makinom.Maki.TextCodes));

                if (debug) Debug.Log("Upgrading data to data assets");
                // Converted in the same order as AddAssets, using the per-type lists that were
                // already filled.
                ConvertAssets(Makinom.Maki.Languages.data, language);
                ConvertAssets(Makinom.Maki.GameStates.data, gameState);
                ConvertAssets(Makinom.Maki.GameStateConditionTemplates.data, gameStateConditionTemplate);
                ConvertAssets(Makinom.Maki.InputKeys.data, inputKey);
                ConvertAssets(Makinom.Maki.SoundTypes.data, soundType);
                ConvertAssets(Makinom.Maki.SoundTemplates.data, soundTemplate);
                ConvertAssets(Makinom.Maki.PortraitTypes.data, portraitType);
                ConvertAssets(Makinom.Maki.AnimationTemplates.data, animationTemplate);
                ConvertAssets(Makinom.Maki.VariableConditionTemplates.data, variableConditionTemplate);
                ConvertAssets(Makinom.Maki.VariableChangeTemplates.data, variableChangeTemplate);
                ConvertAssets(Makinom.Maki.FormulaTypes.data, formulaType);
                ConvertAssets(Makinom.Maki.Formulas.data, formula);
                ConvertAssets(Makinom.Maki.MachineTypes.data, machineType);
                ConvertAssets(Makinom.Maki.MachineTemplates.data, machineTemplate);
                ConvertAssets(Makinom.Maki.CameraPositions.data, cameraPosition);
                ConvertAssets(Makinom.Maki.MusicClips.data, musicClip);
                ConvertAssets(Makinom.Maki.GlobalMachines.data, globalMachine);
                ConvertAssets(Makinom.Maki.SceneObjectTypes.data, sceneObjectType);
                ConvertAssets(Makinom.Maki.SceneObjects.data, sceneObject);
                ConvertAssets(Makinom.Maki.Pools.data, pool);
                ConvertAssets(Makinom.Maki.GUILayers.data, uiLayer);
                ConvertAssets(Makinom.Maki.GUILayouts.data, uiLayout);
                ConvertAssets(Makinom.Maki.GUIBoxes.data, uiBox);
                ConvertAssets(Makinom.Maki.HUDs.data, hud);
                ConvertAssets(Makinom.Maki.Plugins.data, plugin);

                // Save everthing new
                if (debug) Debug.Log("Saving project and data assets");
                // Writes every asset the data handler created into DATA_PATH, encrypted when the
                // converted GameSettings asks for it.
                dataHandler.SaveChanges(Maki.GameSettings.encryptData, MakinomAssetHelper.DATA_PATH);
                MakinomAssetHelper.SaveProjectAsset();
                AssetDatabase.SaveAssets();

                // Upgrade the schematics and save them
                if (debug) Debug.Log("Upgrading and saving schematic assets");
                // Walk a copy: a schematic referring to one not in the asset list adds it to the dictionary
                foreach (KeyValuePair<MakinomSchematicAsset, GamingIsLove.Makinom.MakinomSchematicAsset> it in new List<KeyValuePair<MakinomSchematicAsset, GamingIsLove.Makinom.MakinomSchematicAsset>>(schematics))
                {
                    // Upgrade the data
                    it.Value.SetData(UpgradeDataSerializer.GetDataObject(new Makinom.Schematics.Schematic(it.Key)));
                    // Schematic data is converted through a temporary Schematic built from the old
                    // asset, then stored with the same encryption flag as the data assets.
                    it.Value.SaveData(Maki.GameSettings.encryptData);
                    // Save the schematic
                    string path = AssetDatabase.GetAssetPath(it.Key);
                    if (debug) Debug.Log("Upgrading schematic: " + path);
                    // Renaming the old asset with an [OLD] prefix frees its path, and the new
                    // schematic is created at that same path. The old asset stays in the project
                    // under the new name unless deleteOldSchematics removes it later.
                    AssetDatabase.RenameAsset(path, "[OLD] " + it.Key.name + ".asset");
                    AssetDatabase.CreateAsset(it.Value, path);
                    EditorUtility.SetDirty(it.Value);
                }

                AssetDatabase.SaveAssets();

                // Upgrade all prefabs
                if (debug) Debug.Log("Upgrading prefabs");
                // Null entries in the prefab list are skipped; every other prefab has the
                // MonoBehaviours from GetComponentsInChildren passed to UpgradeComponents.
                List<GameObject> gos = MakinomAssetHelper.GetAllPrefabs();
                for (int i = 0; i < gos.Count; i++)
                    if (gos[i] != null)
                        UpgradeComponents.Upgrade(gos[i].GetComponentsInChildren<MonoBehaviour>());

                // Store the active scene
                string asc = SceneManager.GetActiveScene().path;
                // Upgrade all scenes
                if (debug) Debug.Log("Upgrading scenes");
                // Only the path is checked, so build-list entries that are disabled are upgraded
                // as well. Entries with an empty path are skipped.
                for (int i = 0; i < EditorBuildSettings.scenes.Length; i++)
                    if (EditorBuildSettings.scenes[i].path != "")
                    {
                        if (debug) Debug.Log("Upgrading scene: " + EditorBuildSettings.scenes[i].path);
                        // Each scene is opened as the only loaded scene, upgraded, and saved
                        // before the next one is opened.
                        UnityEditor.SceneManagement.EditorSceneManager.OpenScene(EditorBuildSettings.scenes[i].path);
                        UpgradeComponents.Upgrade(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
                        UnityEditor.SceneManagement.EditorSceneManager.SaveScene(SceneManager.GetActiveScene());
                    }
                // Reload the active scene/first scene
                if (!string.IsNullOrEmpty(asc))
                    UnityEditor.SceneManagement.EditorSceneManager.OpenScene(asc);
                
                // Delete the old schematic assets
                if (deleteOldSchematics)
                {
                    if (debug) Debug.Log("Deleting old schematic assets");
                    // GetAssetPath follows the old asset object, so it returns the renamed [OLD]
                    // path. Entries that GetNewSchematic added during conversion are deleted too.
                    foreach (KeyValuePair<MakinomSchematicAsset, GamingIsLove.Makinom.MakinomSchematicAsset> it in schematics)
                        AssetDatabase.DeleteAsset(AssetDatabase.GetAssetPath(it.Key));
                }

                // Refresh the asset databse
                if (debug) Debug.Log("Saving asset database");
                AssetDatabase.SaveAssets();
                // Refresh runs after the final save so the editor picks up the files written and
                // deleted during the upgrade.
                AssetDatabase.Refresh();

                if (debug) Debug.Log("Project upgrade finished");
            }
            catch (Exception e)
            {
                // Only the message and stack trace are logged. The result is FinishedFail, and
                // partial output stays on disk.
                Debug.LogError("An error occured while upgrading the project:\n\n" + e.Message + "\n\n" + e.StackTrace);
                return UpgradeResult.FinishedFail;
            }
            return UpgradeResult.FinishedSuccess;
        }

        /// <summary>
        /// Asks the data handler's asset list for count new empty assets of type T and replaces
        /// list's contents with them, in creation order. A count of zero leaves the list empty.
        /// </summary>
        protected void AddAssets<T, V>(int count, List<T> list)
            where T : MakinomGenericAsset<V>
            where V : BaseIndexData, new()
        {
            GenericAssetList<T, V> assets = dataHandler.GetAssets<T, V>();
            list.Clear();
            for (int i = 0; i < count; i++)
                list.Add((T)assets.Add(dataHandler));
        }

        /// <summary>
        /// Pairs old entries with new assets by position. data[i] goes into list[i], so the list
        /// must hold at least data.Length assets; otherwise the index throws and Upgrade fails.
        /// Each new asset keeps the GUID given to it when it was created, because the GUID is read
        /// before SetData and written back afterwards.
        /// </summary>
        protected void ConvertAssets<T, V>(V[] data, List<T> list)
            where T : IMakinomGenericAsset
            where V : Makinom.BaseIndexData
        {
            for (int i = 0; i < data.Length; i++)
            {
                string guid = list[i].EditorSettings.GUID;
                list[i].SetData(UpgradeDataSerializer.GetDataObject((V)data[i]));
                list[i].EditorSettings.GUID = guid;
            }
        }

        /// <summary>
        /// Returns the new schematic mapped to an old one, creating and registering a blank asset
        /// if none exists yet. For example, a schematic that the scan missed gets one here, and
        /// repeated calls return that same asset. Unlike the scan in Upgrade, Version and SaveTime
        /// are not set here. A null asset makes the dictionary lookup throw.
        /// </summary>
        public static GamingIsLove.Makinom.MakinomSchematicAsset GetNewSchematic(MakinomSchematicAsset asset)
        {
            GamingIsLove.Makinom.MakinomSchematicAsset a = null;
            if (!instance.schematics.TryGetValue(asset, out a))
            {
                a = ScriptableObject.CreateInstance<GamingIsLove.Makinom.MakinomSchematicAsset>();
                instance.schematics.Add(asset, a);
            }
            return a;
        }

        /// <summary>
        /// Wraps the asset at index in a new AssetSelection by setting its settings.EditorAsset.
        /// Any index outside 0 to Count-1, for example -1, returns null instead.
        /// </summary>
        protected AssetSelection<T> GetAssetSelection<T>(List<T> assets, int index)
            where T : UnityEngine.Object, IMakinomGenericAsset
        {
            if (index >= 0 && index < assets.Count)
            {
                AssetSelection<T> s = new AssetSelection<T>();
                s.settings.EditorAsset = assets[index];
                return s;
            }
            return null;
        }

        /// <summary>
        /// Maps an old DataType and index to a selection of the matching new asset. GUILayer,
        /// GUILayout and GUIBox use the uiLayer, uiLayout and uiBox lists. An unlisted type, or an
        /// index outside the list, returns null.
        /// </summary>
        public static AssetSource GetAssetSelection(Makinom.DataType type, int index)
        {
            var it = instance;
            if (Makinom.DataType.Language == type) return it.GetAssetSelection(it.language, index);
            else if (Makinom.DataType.GameState == type) return it.GetAssetSelection(it.gameState, index);
            else if (Makinom.DataType.GameStateConditionTemplate == type) return it.GetAssetSelection(it.gameStateConditionTemplate, index);
            else if (Makinom.DataType.InputKey == type) return it.GetAssetSelection(it.inputKey, index);
            else if (Makinom.DataType.SoundType == type) return it.GetAssetSelection(it.soundType, index);
            else if (Makinom.DataType.SoundTemplate == type) return it.GetAssetSelection(it.soundTemplate, index);
            else if (Makinom.DataType.PortraitType == type) return it.GetAssetSelection(it.portraitType, index);
            else if (Makinom.DataType.AnimationTemplate == type) return it.GetAssetSelection(it.animationTemplate, index);
            else if (Makinom.DataType.VariableConditionTemplate == type) return it.GetAssetSelection(it.variableConditionTemplate, index);
            else if (Makinom.DataType.VariableChangeTemplate == type) return it.GetAssetSelection(it.variableChangeTemplate, index);
            else if (Makinom.DataType.FormulaType == type) return it.GetAssetSelection(it.formulaType, index);
            else if (Makinom.DataType.Formula == type) return it.GetAssetSelection(it.formula, index);
            else if (Makinom.DataType.MachineType == type) return it.GetAssetSelection(it.machineType, index);
            else if (Makinom.DataType.MachineTemplate == type) return it.GetAssetSelection(it.machineTemplate, index);
            else if (Makinom.DataType.CameraPosition == type) return it.GetAssetSelection(it.cameraPosition, index);
            else if (Makinom.DataType.MusicClip == type) return it.GetAssetSelection(it.musicClip, index);
            else if (Makinom.DataType.GlobalMachine == type) return it.GetAssetSelection(it.globalMachine, index);
            else if (Makinom.DataType.SceneObjectType == type) return it.GetAssetSelection(it.sceneObjectType, index);
            else if (Makinom.DataType.SceneObject == type) return it.GetAssetSelection(it.sceneObject, index);
            else if (Makinom.DataType.Pool == type) return it.GetAssetSelection(it.pool, index);
            else if (Makinom.DataType.GUILayer == type) return it.GetAssetSelection(it.uiLayer, index);
            else if (Makinom.DataType.GUILayout == type) return it.GetAssetSelection(it.uiLayout, index);
            else if (Makinom.DataType.GUIBox == type) return it.GetAssetSelection(it.uiBox, index);
            else if (Makinom.DataType.HUD == type) return it.GetAssetSelection(it.hud, index);
            else if (Makinom.DataType.Plugin == type) return it.GetAssetSelection(it.plugin, index);
            return null;
        }

        /// <summary>
        /// Returns the asset at index, or null when index is negative or not below assets.Count.
        /// </summary>
        protected T GetAsset<T>(List<T> assets, int index)
            where T : UnityEngine.Object, IMakinomGenericAsset
        {
            if (index >= 0 && index < assets.Count)
            {
                return assets[index];
            }
            return null;
        }

        /// <summary>
        /// Uses the same DataType-to-list mapping as the static GetAssetSelection but returns the
        /// asset itself. With three languages, GetAsset(DataType.Language, 2) returns the third,
        /// while index 3 and any unlisted type return null.
        /// </summary>
        public static IMakinomGenericAsset GetAsset(Makinom.DataType type, int index)
        {
            var it = instance;
            if (Makinom.DataType.Language == type) return it.GetAsset(it.language, index);
            else if (Makinom.DataType.GameState == type) return it.GetAsset(it.gameState, index);
            else if (Makinom.DataType.GameStateConditionTemplate == type) return it.GetAsset(it.gameStateConditionTemplate, index);
            else if (Makinom.DataType.InputKey == type) return it.GetAsset(it.inputKey, index);
            else if (Makinom.DataType.SoundType == type) return it.GetAsset(it.soundType, index);
            else if (Makinom.DataType.SoundTemplate == type) return it.GetAsset(it.soundTemplate, index);
            else if (Makinom.DataType.PortraitType == type) return it.GetAsset(it.portraitType, index);
            else if (Makinom.DataType.AnimationTemplate == type) return it.GetAsset(it.animationTemplate, index);
            else if (Makinom.DataType.VariableConditionTemplate == type) return it.GetAsset(it.variableConditionTemplate, index);
            else if (Makinom.DataType.VariableChangeTemplate == type) return it.GetAsset(it.variableChangeTemplate, index);
            else if (Makinom.DataType.FormulaType == type) return it.GetAsset(it.formulaType, index);
            else if (Makinom.DataType.Formula == type) return it.GetAsset(it.formula, index);
            else if (Makinom.DataType.MachineType == type) return it.GetAsset(it.machineType, index);
            else if (Makinom.DataType.MachineTemplate == type) return it.GetAsset(it.machineTemplate, index);
            else if (Makinom.DataType.CameraPosition == type) return it.GetAsset(it.cameraPosition, index);
            else if (Makinom.DataType.MusicClip == type) return it.GetAsset(it.musicClip, index);
            else if (Makinom.DataType.GlobalMachine == type) return it.GetAsset(it.globalMachine, index);
            else if (Makinom.DataType.SceneObjectType == type) return it.GetAsset(it.sceneObjectType, index);
            else if (Makinom.DataType.SceneObject == type) return it.GetAsset(it.sceneObject, index);
            else if (Makinom.DataType.Pool == type) return it.GetAsset(it.pool, index);
            else if (Makinom.DataType.GUILayer == type) return it.GetAsset(it.uiLayer, index);
            else if (Makinom.DataType.GUILayout == type) return it.GetAsset(it.uiLayout, index);
            else if (Makinom.DataType.GUIBox == type) return it.GetAsset(it.uiBox, index);
            else if (Makinom.DataType.HUD == type) return it.GetAsset(it.hud, index);
            else if (Makinom.DataType.Plugin == type) return it.GetAsset(it.plugin, index);
            return null;
        }

        private static System.Object instanceLock = new System.Object();
    }
}
