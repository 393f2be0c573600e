/*
 * Starts Makinom: on Awake it initializes Makinom with the project (taken from an asset bundle
 * when useAssetBundle is set), then, as set, starts a new game and plays the start schematic
 * with this game object as machine and starting object.
 */
using System;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Game Starter")]
	public class GameStarter : MonoBehaviour
	{
		// the project that is loaded (unless it comes from an asset bundle)
		public ProjectAsset project;

		// load the project from an asset bundle
		public bool useAssetBundle = false;

		public AssetBundleSimple assetBundle = new AssetBundleSimple();

		// start a new game after initializing
		public bool startGame = false;

		// the schematic played after initializing (optional)
		public MakinomSchematicAsset schematicAsset;

		private void Awake()
		{
			ProjectAsset usedProject = this.project;
			if(this.useAssetBundle && this.assetBundle != null)
			{
				ProjectAsset bundled = this.assetBundle.GetAsset<ProjectAsset>();
				if(bundled != null)
				{
					usedProject = bundled;
				}
				else
				{
					Debug.LogError("Game Starter: the project '" + this.assetBundle.assetName +
						"' wasn't found in the asset bundle '" + this.assetBundle.assetBundleName + "'.");
				}
			}
			if(usedProject == null)
			{
				Debug.LogError("Game Starter: no project is set.");
				return;
			}

			Maki.Initialize(usedProject);

			if(this.startGame)
			{
				Maki.Game.NewGame(true);
			}
			if(this.schematicAsset != null)
			{
				Schematic schematic = new Schematic(this.schematicAsset);
				schematic.PlaySchematic(null, this.gameObject, this.gameObject, false,
					MachineUpdateType.Update, Maki.Control != null ? Maki.Control.InputID : 0);
			}
		}
	}
}
