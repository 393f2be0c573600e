/*
 * Picks the player prefab and its spawn offset, and registers the prefabs for networking.
 * GetPrefab checks the conditional prefabs in order against variable conditions on the given game
 * object and reports the one it chose as an index. GetSpawnOffset then takes that index to return
 * the matching offset, so both calls should use the same index. Prefabs are read from AssetSource
 * fields, which convert to GameObject.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

namespace Makinom
{
	public class PlayerSetting : BaseData
	{
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			prefab.Upgrade(data, "prefab");
		}
		
		[EditorHelpAttribute("Prefab", "Select the prefab of the player.\nThe prefab is used to spawn the player.\nThe prefab can be replaced by conditional prefabs when their conditions are met.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		
		[EditorHelpAttribute("Spawn Offset", "Offset added to the player's game object position when spawning.", "")]
		public Vector3 spawnOffset = Vector3.zero;
		
		[EditorInfoAttribute(separator = true, endFoldout = true)]
		[EditorLayoutAttribute("useObjectVariables", true, endCheckGroup = true, autoInit = true)]
		public ObjectVariableSetting objectVariables;
		[EditorHelpAttribute("Use Object Variables", "Automatically adds an 'Object Variables' component to the player's game object.\nObject variables are used to bind variables to game objects in the scene.", "")]
		[EditorInfoAttribute("Object Variable Settings", "You can automatically add an 'Object Variables' component to the player's prefab.\nThe object variables can be initialized with default values.", "")]
		public bool useObjectVariables = false;
		
		[EditorArrayAttribute(false, "Add Conditional Prefab", "Adds a conditional prefab.\nA conditional prefab can replace the player's base prefab upon variable conditions.\nThe first conditional prefab with valid conditions will be used. If none is valid, the base prefab will be used.", "", "Remove", "Removes this conditional prefab.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new [] { "Conditional Prefab", "A conditional prefab can replace the player's base prefab upon variable conditions.\nThe first conditional prefab with valid conditions will be used. If none is valid, the base prefab will be used.", "" })]
		public ConditionalPrefab[] conditionalPrefab = new ConditionalPrefab[0];
		
		/// <summary>
		/// Builds one DataCall for the game object and reuses it for every condition. Entries with
		/// no prefab are skipped even if their conditions hold. With entry 0 empty and entry 1
		/// passing, prefabIndex becomes 1; if none passes, it becomes -1 and the base prefab is
		/// returned.
		/// </summary>
		public GameObject GetPrefab(GameObject gameObject, ref int prefabIndex)
		{
			DataCall dataCall = new DataCall(gameObject);
			for(int i = 0; i < conditionalPrefab.Length; i++)
			{ GameObject g = conditionalPrefab[i].prefab;
				if(g != null && conditionalPrefab[i].Check(dataCall))
				{ prefabIndex = i; return g; } }
			prefabIndex = -1;
			return prefab;
		}
		
		/// <summary>
		/// Index -1 gives the base offset, and a valid conditional index gives that entry's offset;
		/// any other value, such as 5 with three entries, gives zero.
		/// </summary>
		public Vector3 GetSpawnOffset(int prefabIndex)
		{
			if(prefabIndex == -1) {return spawnOffset;}
			else if(prefabIndex >= 0 && prefabIndex < conditionalPrefab.Length) {return conditionalPrefab[prefabIndex].spawnOffset;}
			return Vector3.zero;
		}
		
		/// <summary>
		/// Only prefabs carrying a NetworkIdentity are passed to ClientScene.RegisterPrefab. The
		/// base prefab comes first, then each conditional prefab, and an asset used in several
		/// places is passed once per use.
		/// </summary>
		public void RegisterNetworking()
		{
			GameObject g = prefab;
			if(g != null && g.GetComponent<NetworkIdentity>() != null)
			{ ClientScene.RegisterPrefab(g); }
			for(int i = 0; i < conditionalPrefab.Length; i++)
			{ g = conditionalPrefab[i].prefab;
				if(g != null && g.GetComponent<NetworkIdentity>() != null)
				{ ClientScene.RegisterPrefab(g);  } }
		}
		
		/// <summary>
		/// Mirrors RegisterNetworking over the same prefabs, so both act on the same set as long as
		/// the prefabs do not change between the calls.
		/// </summary>
		public void UnregisterNetworking()
		{
			GameObject g = prefab;
			if(g != null && g.GetComponent<NetworkIdentity>() != null)
			{ ClientScene.UnregisterPrefab(g);  }
			for(int i = 0; i < conditionalPrefab.Length; i++)
			{ g = conditionalPrefab[i].prefab;
				if(g != null && g.GetComponent<NetworkIdentity>() != null)
				{ ClientScene.UnregisterPrefab(g);  } }
		}
	}
	
	public class ConditionalPrefab : BaseData
	{
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			prefab.Upgrade(data, "prefab");
		}
		
		[EditorHelpAttribute("Prefab", "Select the prefab of the player.\nThe prefab is used to spawn the player.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		
		[EditorHelpAttribute("Spawn Offset", "Offset added to the player's game object position when spawning.", "")]
		public Vector3 spawnOffset = Vector3.zero;
		
		[EditorInfoAttribute(separator = true, titleLabel = "Variable Conditions")]
		public VariableCondition condition = new VariableCondition();

		/// <summary>
		/// Evaluates the variable conditions with the DataCall that GetPrefab builds for the
		/// player's game object.
		/// </summary>
		public bool Check(DataCall call)
		{ return condition.CheckVariables(call); }
	}
}
