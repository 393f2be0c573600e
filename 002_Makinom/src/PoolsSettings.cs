/*
 * Keeps pools of prefab instances and the settings list that holds them. Each PoolSetting names a
 * prefab and builds startSize inactive instances in CreatePool. Its Get hands out an inactive
 * instance or a new one, and it can destroy its instances or register its prefab for networked
 * spawning. CreatePool must run before Get, Destroy or Contains, since those use the list it
 * creates. PoolsSettings loads the pools from the project asset along with a general scene check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Makinom
{
	public class PoolSetting : BaseIndexData
	{
		[EditorInfoAttribute("Pool Settings", "Set the name and base settings of the game object pool.", "", expandWidth = true)]
		[EditorHelpAttribute("Name", "The name of this game object pool.")]
		public string name = "";
		[EditorHelpAttribute("Prefab", "Select the prefab that will be used.\nSchematics that use the same prefab can get objects from the pool.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		[EditorHelpAttribute("Start Size", "The size of this prefab's pool.\nThe pooled game objects will be created each time a scene has been loaded.")]
		[EditorLimitAttribute(0, false)]
		public int startSize = 10;
		[EditorInfoAttribute(endFoldout = true)]
		[EditorHelpAttribute("Can Grow", "The object pool of this prefab can grow when more game objects are needed than there are available.\nIf disabled, new objects will be created without adding them to the pool.")]
		public bool canGrow = true;
		[EditorInfoAttribute(endFoldout = true)]
		[EditorLayoutAttribute("ownSceneCheck", true, endCheckGroup = true, autoInit = true)]
		public PoolingSceneCheck sceneCheck = null;
		[EditorInfoAttribute("Pool Scene Check", "This game object pool can optionally override the general scene check.", "")]
		[EditorHelpAttribute("Own Scene Check", "This game object pool uses it's own scene check.")]
		public bool ownSceneCheck = false;

		/// <summary>
		/// Created by CreatePool; an object in it that is inactive in the hierarchy counts as free
		/// for Get.
		/// </summary>
		private List<GameObject> list;

		public PoolSetting(){}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			prefab.Upgrade(data, "prefab");
		}

		public PoolSetting(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get
			{
				return name;
			}
		}


		/// <summary>
		/// Replaces any earlier list. With no prefab the list stays empty; each instance is
		/// deactivated so that Get sees it as free.
		/// </summary>
		public void CreatePool()
		{
			list = new List<GameObject>(startSize);

			GameObject obj = prefab;

			if(obj != null)
			{
				for(int i = 0; i < startSize; i++)
				{
					var go = TransformHelper.Instantiate(obj);
					go.SetActive(false);
					list.Add(go);
				}
			}
		}

		/// <summary>
		/// Scans for the first free object and drops entries that are null, such as destroyed
		/// objects, stepping i back so the next entry is not skipped. The rotation is given in
		/// Euler angles. With no free object, a new instance is created at the position; it joins
		/// the list only when canGrow is set but is returned either way, and null comes back when
		/// there is no prefab.
		/// </summary>
		public GameObject Get(Vector3 position, Vector3 rotation)
		{
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] == null)
				{
					list.RemoveAt(i--);
				}
				else if(list[i].activeInHierarchy == false)
				{
					list[i].transform.SetPositionAndRotation(position, Quaternion.Euler(rotation));
					list[i].SetActive(true);
					return list[i];
				}
			}

			GameObject obj = prefab;

			if(obj != null)
			{
				var go = TransformHelper.Instantiate(obj, position, rotation);

				if(canGrow != false)
				{
					list.Add(go);
				}

				return go;
			}
			
			return null;
		}

		/// <summary>
		/// Destroys each live instance; the entries stay in the list until Get drops them once they
		/// compare as null.
		/// </summary>
		public void Destroy()
		{
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					UnityWrapper.Destroy(list[i]);
				}
			}
		}

		/// <summary>
		/// Only pooled objects count, so an instance made while canGrow is off returns false.
		/// </summary>
		public bool Contains(GameObject gameObject)
		{
			return list.Contains(gameObject);
		}

		/// <summary>
		/// Only a prefab with a NetworkIdentity component is registered with ClientScene; the
		/// unregister method below follows the same rule.
		/// </summary>
		public void RegisterNetworking()
		{
			GameObject p = prefab;

			if(p != null)
			{
				if(p.GetComponent<NetworkIdentity>() != null)
				{
					ClientScene.RegisterPrefab(p);
				}
			}
		}

		public void UnregisterNetworking()
		{
			GameObject p = prefab;

			if(p != null)
			{
				if(p.GetComponent<NetworkIdentity>() != null)
				{
					ClientScene.UnregisterPrefab(p);
				}
			}
		}
	}

	public class PoolsSettings : BaseListSettings<PoolSetting>
	{
		[EditorInfoAttribute("General Scene Check", "Pooling can optionally be limited to defined scenes or excluded from defined scenes.\nThe general scene checks will be used by all game object pools, unless they use their own scene check settings.", "", endFoldout = true)]
		public PoolingSceneCheck sceneCheck;

		/// <summary>
		/// sceneCheck is created before LoadProject is called, and an empty pool list gets one
		/// entry named None before real IDs are set.
		/// </summary>
		public PoolsSettings(ProjectAsset project)
		{
			sceneCheck = new PoolingSceneCheck();

			LoadProject(project);
			
			if(data.Length == 0)
			{
				data = new PoolSetting[]{new PoolSetting("None")};
			}
			
			SetRealIDs(data);
		}
		
		public override PoolSetting CreateNew(string name)
		{
			return new PoolSetting(name);
		}
		
		public override string Filename
		{
			get
			{
				return "pools";
			}
		}
		
		public override object Type
		{
			get
			{
				return DataType.Pools;
			}
		}

		public override bool HasGeneralSettings
		{
			get
			{
				return true;
			}
		}
	}
}
