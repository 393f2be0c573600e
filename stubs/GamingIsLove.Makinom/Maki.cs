// Stand-in for the newer version's static access (Maki) and its settings: each settings object keeps the data set on it in the project under its name, each asset list keeps its assets; written from 004's calls.
using System;
using System.Collections.Generic;

namespace GamingIsLove.Makinom
{
	/// <summary>Settings stored as one data block in the project.</summary>
	public class BaseSettings
	{
		private string name;

		private DataObject data = new DataObject();

		public BaseSettings(string name)
		{
			this.name = name;
		}

		public virtual void SetData(DataObject data)
		{
			this.data = data != null ? data : new DataObject();
			if(this.name != null && Maki.Project != null)
			{
				Maki.Project.SetData(this.name, this.data);
			}
		}

		public DataObject GetData()
		{
			return this.data;
		}
	}

	/// <summary>The assets of one kind registered with the project.</summary>
	public class AssetListSettings<T>
	{
		public List<T> Assets = new List<T>();

		public void SetAssets(List<T> assets, bool save)
		{
			// The save flag is ignored in this stub and the list is only copied, unlike Makinom's,
			// which saves the settings when it is true.
			this.Assets = new List<T>(assets);
		}
	}

	public class CollisionCameraSettingsHolder
	{
		public BaseSettings settings = new BaseSettings("gameControls.collisionCamera");
	}

	public class ControlSettings
	{
		public CollisionCameraSettingsHolder collisionCamera = new CollisionCameraSettingsHolder();
	}

	public class GameControlsSettings : BaseSettings
	{
		public ControlSettings controlSettings = new ControlSettings();

		public BaseSettings player = new BaseSettings("gameControls.player");

		public GameControlsSettings() : base("gameControls") { }
	}

	public class GameSettings : BaseSettings
	{
		public bool encryptData = false;

		public GameSettings() : base("gameSettings") { }

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data != null)
			{
				data.Get("encryptData", ref this.encryptData);
			}
		}
	}

	public static class Maki
	{
		public static string VERSION = "2.0.0";

		public static MakinomProjectAsset Project;

		public static AssetListSettings<LanguageAsset> Languages;
		public static AssetListSettings<GameStateAsset> GameStates;
		public static AssetListSettings<InputKeyAsset> InputKeys;
		public static AssetListSettings<MusicClipAsset> MusicClips;
		public static AssetListSettings<GlobalMachineAsset> GlobalMachines;
		public static AssetListSettings<UILayerAsset> UILayers;
		public static AssetListSettings<UILayoutAsset> UILayouts;
		public static AssetListSettings<HUDAsset> HUDs;
		public static AssetListSettings<PluginAsset> Plugins;

		public static GameControlsSettings GameControls;
		public static GameSettings GameSettings;
		public static BaseSettings UIBoxes;
		public static BaseSettings SaveGameSettings;
		public static BaseSettings UISystem;
		public static BaseSettings UISettings;
		public static BaseSettings TextCodes;

		/// <summary>Makes the project the current one, with fresh settings.</summary>
		public static void Initialize(MakinomProjectAsset project)
		{
			Project = project;
			Languages = new AssetListSettings<LanguageAsset>();
			GameStates = new AssetListSettings<GameStateAsset>();
			InputKeys = new AssetListSettings<InputKeyAsset>();
			MusicClips = new AssetListSettings<MusicClipAsset>();
			GlobalMachines = new AssetListSettings<GlobalMachineAsset>();
			UILayers = new AssetListSettings<UILayerAsset>();
			UILayouts = new AssetListSettings<UILayoutAsset>();
			HUDs = new AssetListSettings<HUDAsset>();
			Plugins = new AssetListSettings<PluginAsset>();
			GameControls = new GameControlsSettings();
			GameSettings = new GameSettings();
			UIBoxes = new BaseSettings("uiBoxes");
			SaveGameSettings = new BaseSettings("saveGameSettings");
			UISystem = new BaseSettings("uiSystem");
			UISettings = new BaseSettings("uiSettings");
			TextCodes = new BaseSettings("textCodes");
		}
	}
}
