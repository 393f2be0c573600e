/*
 * The project's general game settings: the player, which raycasts are used (3D/2D), the random
 * chance range, the visibility check, the initial global variables, asset bundles, list pool
 * sizes and the wrappers of Unity's instantiate, destroy, scene loading and random functions.
 */
using UnityEngine;

namespace Makinom
{
	public class GameSettings : BaseSettings
	{
		[EditorInfo("Player Settings", "Define the player's prefab and object variables.", "", endFoldout = true)]
		public PlayerSetting player = new PlayerSetting();

		[EditorHelp("Raycast Type", "Select which raycasts will be used by default:\n" +
			"- Only 3D: Only 3D raycasts (3D colliders).\n" +
			"- Only 2D: Only 2D raycasts (2D colliders).\n" +
			"- First 3D: Uses a 3D raycast first, if nothing was hit, a 2D raycast is used.\n" +
			"- First 2D: Uses a 2D raycast first, if nothing was hit, a 3D raycast is used.", "")]
		[EditorInfo("Base Settings", "Base settings of the game.", "")]
		public RaycastType raycastType = RaycastType.Only3D;

		[EditorHelp("Minimum Random Chance", "The minimum value of the random chance (e.g. used by the 'Chance' node).", "")]
		[EditorInfo(separator = true, titleLabel = "Random Chance")]
		public float minRandomRange = 0.0f;

		[EditorHelp("Maximum Random Chance", "The maximum value of the random chance (e.g. used by the 'Chance' node).", "")]
		[EditorInfo(endFoldout = true)]
		public float maxRandomRange = 100.0f;

		[EditorInfo("Visibility Settings", "Define how the visibility of game objects is checked (e.g. used by the 'Is Visible' node).", "", endFoldout = true)]
		public VisibilityCheck visibilityCheck = new VisibilityCheck();

		[EditorInfo("Initial Global Variables", "Global variables that are set when a new game is started.", "", endFoldout = true)]
		public SimpleVariableSetter initialVariables = new SimpleVariableSetter();

		[EditorInfo("Asset Bundle Settings", "Define the default asset bundle settings and the asset bundles that are loaded at the start.", "", endFoldout = true)]
		public AssetSettings assetSettings = new AssetSettings();

		[EditorInfo("Performance Settings", "Define the sizes of the list pools.", "", endFoldout = true)]
		public PerformanceSettings performance = new PerformanceSettings();

		[EditorInfo("Unity Wrapper", "Define how Unity's instantiate, destroy, scene loading and random number functions are used.", "", endFoldout = true)]
		public UnityWrapper unityWrapper = new UnityWrapper();

		public GameSettings(ProjectAsset project)
		{
			LoadProject(project);
		}

		public override string Filename
		{
			get { return "gameSettings"; }
		}

		/// <summary>
		/// A random chance between the minimum and maximum random chance (both included).
		/// </summary>
		public float GetRandom()
		{
			return this.unityWrapper.randomNumberSettings.Range(this.minRandomRange, this.maxRandomRange);
		}
	}
}
