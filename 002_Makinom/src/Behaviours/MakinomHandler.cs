/*
 * The behaviour on MakiCore's game object. It turns the engine's messages into the core's events
 * (Update: Tick, LateUpdate: LateTick, FixedUpdate: FixedTick, after each fixed step's physics:
 * LateFixedTick, OnGUI: GUITick, a loaded scene: SceneLoaded) and runs Maki's coroutines. It also
 * keeps the original height and alpha maps of terrains that schematics change (terrain data is
 * shared by every scene using it) and writes them back when the application quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class MakinomHandler : MonoBehaviour
	{
		private MakiCore core;

		// original maps of changed terrains
		private Dictionary<TerrainData, float[,]> heightMaps = new Dictionary<TerrainData, float[,]>();

		private Dictionary<TerrainData, float[,,]> alphaMaps = new Dictionary<TerrainData, float[,,]>();

		/// <summary>
		/// The core whose events this behaviour fires.
		/// </summary>
		public MakiCore Core
		{
			get { return this.core; }
			set { this.core = value; }
		}

		private void OnEnable()
		{
			SceneManager.sceneLoaded += this.OnSceneLoaded;
			this.StartCoroutine(this.LateFixedUpdate());
		}

		private void OnDisable()
		{
			SceneManager.sceneLoaded -= this.OnSceneLoaded;
		}

		private void Update()
		{
			if(this.core != null)
			{
				this.core.FireTick();
			}
		}

		private void LateUpdate()
		{
			if(this.core != null)
			{
				this.core.FireLateTick();
			}
		}

		private void FixedUpdate()
		{
			if(this.core != null)
			{
				this.core.FireFixedTick();
			}
		}

		/// <summary>
		/// Fires LateFixedTick after each fixed step, once the physics of the step ran.
		/// </summary>
		private IEnumerator LateFixedUpdate()
		{
			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			while(true)
			{
				yield return wait;
				if(this.core != null)
				{
					this.core.FireLateFixedTick();
				}
			}
		}

		private void OnGUI()
		{
			if(this.core != null)
			{
				this.core.FireGUITick();
			}
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if(this.core != null)
			{
				this.core.FireSceneLoaded();
			}
		}

		private void OnApplicationQuit()
		{
			this.ResetTerrains();
		}


		/*
		============================================================================
		Terrain changes
		============================================================================
		*/
		/// <summary>
		/// Called before the terrain's heights are changed: keeps the original heights the first
		/// time.
		/// </summary>
		public void TerrainHeightMapChange(TerrainData terrainData)
		{
			if(terrainData != null && !this.heightMaps.ContainsKey(terrainData))
			{
				this.heightMaps.Add(terrainData, terrainData.GetHeights(0, 0,
					terrainData.heightmapWidth, terrainData.heightmapHeight));
			}
		}

		/// <summary>
		/// Called before the terrain's alpha maps are changed: keeps the original alpha maps the
		/// first time.
		/// </summary>
		public void TerrainAlphaMapChange(TerrainData terrainData)
		{
			if(terrainData != null && !this.alphaMaps.ContainsKey(terrainData))
			{
				this.alphaMaps.Add(terrainData, terrainData.GetAlphamaps(0, 0,
					terrainData.alphamapWidth, terrainData.alphamapHeight));
			}
		}

		/// <summary>
		/// Writes the kept original maps back into their terrains.
		/// </summary>
		public void ResetTerrains()
		{
			foreach(KeyValuePair<TerrainData, float[,]> pair in this.heightMaps)
			{
				if(pair.Key != null)
				{
					pair.Key.SetHeights(0, 0, pair.Value);
				}
			}
			this.heightMaps.Clear();
			foreach(KeyValuePair<TerrainData, float[,,]> pair in this.alphaMaps)
			{
				if(pair.Key != null)
				{
					pair.Key.SetAlphamaps(0, 0, pair.Value);
				}
			}
			this.alphaMaps.Clear();
		}
	}
}
