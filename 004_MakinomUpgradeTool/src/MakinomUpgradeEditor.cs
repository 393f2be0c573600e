/*
 * Editor window that takes a Makinom 1 project asset and two options from the user, runs the
 * upgrade once through UpgradeDataHandler, and then shows either cleanup steps or a failure
 * notice. OnGUI picks one of three views from the stored upgradeResult. While the result is
 * NotStarted, it draws the warnings and inputs. After Upgrade returns, the window stays on the
 * success or failure view, because no control resets the result.
 */
using UnityEngine;
using UnityEditor;

namespace MakinomUpgradeTool
{
    public class MakinomUpgradeEditor : EditorWindow
    {
        /// <summary>
        /// Set only by Init, which uses it to size and show the window.
        /// </summary>
        private static MakinomUpgradeEditor instance;
        
        // input from the user
        private ProjectAsset oldProject;
        private bool debugOutput = true;
        private bool deleteOldSchematics = true;

        /// <summary>
        /// Selects which view OnGUI draws. Only the Upgrade Project button changes it.
        /// </summary>
        private UpgradeResult upgradeResult = UpgradeResult.NotStarted;

        public static string VERSION = "1.0.0";

        public MakinomUpgradeEditor()
        {
        }

        /// <summary>
        /// Priority 500 sets where the item sorts within Unity's Window menu.
        /// </summary>
        [MenuItem("Window/Makinom Upgrade Tool", false, 500)]
        public static void Init()
        {
            // GetWindow reuses an open window of this type or creates one. The arguments make it a
            // normal dockable window titled as given and give it focus.
            instance = GetWindow<MakinomUpgradeEditor>(false, "Makinom Upgrade Tool", true);
            instance.minSize = new Vector2(400, 400);
            instance.Show();
        }

        protected virtual void OnGUI()
        {
            // Copies the shared editor style so that turning on word wrap does not change bold
            // labels elsewhere in the editor.
            var boldLabel = new GUIStyle(EditorStyles.boldLabel);
            boldLabel.wordWrap = true;

            EditorGUILayout.BeginVertical();
            
            if (upgradeResult == UpgradeResult.NotStarted)
            {
                GUILayout.Label("Please note the following before upgrading your Makinom 1 project to Makinom 2:", boldLabel);

                EditorGUILayout.HelpBox(
                    "Make a backup of your complete Unity project before attempting the upgrade.\n" +
                    "The upgrade can mess up your data, scene and prefab setup, breaking your project.", MessageType.Warning);

                EditorGUILayout.HelpBox(
                    "The upgrade process will upgrade the Makinom project asset (creating a new Makinom 2 project asset), " +
                    "all schematic assets (creating new Makinom 2 schematic assets, deleting/renaming the old schematics) " +
                    "and replace all Makinom-related components on prefabs and in all your scenes (added to the Unity build settings).", MessageType.Warning);

                EditorGUILayout.HelpBox(
                    "You can't make a partial upgrade, all data, scenes, assets and components have to be updated in one go.", MessageType.Warning);

                EditorGUILayout.Separator();
                EditorGUILayout.LabelField("Version", VERSION);
                EditorGUILayout.Separator();

                // The ObjectField only accepts ProjectAsset objects, so the cast of its Object
                // result holds.
                oldProject = (ProjectAsset)EditorGUILayout.ObjectField("Makinom 1 Project Asset", oldProject, typeof(ProjectAsset));
                debugOutput = EditorGUILayout.Toggle("Debug Output", debugOutput);
                deleteOldSchematics = EditorGUILayout.Toggle("Delete Old Schematics", deleteOldSchematics);

                EditorGUILayout.Separator();

                // The button stays disabled until an asset is assigned, so Upgrade is never called
                // with a null project from this window.
                EditorGUI.BeginDisabledGroup(oldProject == null);
                if (GUILayout.Button("Upgrade Project"))
                {
                    var upgradeDataHandler = new UpgradeDataHandler();
                    // The upgrade runs synchronously inside this OnGUI call. The editor waits
                    // until it returns, and the next repaint shows the result view.
                    upgradeResult = upgradeDataHandler.Upgrade(oldProject, debugOutput, deleteOldSchematics);
                }
                EditorGUI.EndDisabledGroup();
            }
            else if (UpgradeResult.FinishedSuccess == upgradeResult)
            {
                GUILayout.Label("Project upgraded successfully!", boldLabel);
                
                EditorGUILayout.HelpBox(
                    "To finish the upgrade, please delete the following files/folders from your project:", MessageType.Info);

                EditorGUILayout.HelpBox(
                    "Your old Makinom 1 project assets (and backups), usually located in 'Assets/Makinom/' and 'Assets/_Makinom_Project_Backups/.", MessageType.Info);
                
                EditorGUILayout.HelpBox(
                    "The Makinom 1 DLLs and Plugins, usually located in 'Assets/Makinom/' and sub-folders.", MessageType.Info);
                
                EditorGUILayout.HelpBox(
                    "The upgrade tool DLL, usually located in 'Assets/Makinom/DLL/Editor/'.", MessageType.Info);
                
                EditorGUILayout.HelpBox(
                    "Unless you have anything else in it, you can completely delete 'Assets/Makinom/' and remove all DLLs, plugins and projects in it.", MessageType.Info);
            }
            else if (UpgradeResult.FinishedFail == upgradeResult)
            {
                // This view offers no retry, so the window must be reopened to see the inputs
                // again.
                GUILayout.Label("Project upgrade failed!", boldLabel);
                
                EditorGUILayout.HelpBox(
                    "An error occured during the upgrade process and it was terminated before finishing the project upgrade.\nPlease check the Unity console for details.", MessageType.Error);
               
            }

            // Closes the vertical group opened at the start, whichever view was drawn.
            EditorGUILayout.EndVertical();
        }
    }
}
