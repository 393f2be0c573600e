using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Makinom
{
	/// <summary>
	/// Wrappers for built-in Unity functions, accessible through Maki.GameSettings.unityWrapper.
	/// </summary>
	public class UnityWrapper : BaseData
	{
		#region Settings
		//----------------------------------

		/// <summary>
		/// Setting that defines how game objects are instantiated.
		/// </summary>
		[EditorHelp ("Instantiate Type", "Select how game objects will be instantiated:")]
		[EditorInfo (settingBaseType = typeof(Wrapper.BaseInstantiateSetting), settingAutoSetup = "instantiateSettings", 
					 titleLabel = "Instantiate Game Object")]
		public string instantiateType = typeof(Wrapper.UnityInstantiateSetting).ToString();

		/// <summary>
		/// The instantiate settings.
		/// </summary>
		public Wrapper.BaseInstantiateSetting instantiateSettings = new Wrapper.UnityInstantiateSetting();


		//----------------------------------


		/// <summary>
		/// Setting that defines how game objects are destroyed.
		/// </summary>
		[EditorHelp ("Destroy Type", "Select how game objects will be destroyed:")]
		[EditorInfo (settingBaseType = typeof(Wrapper.BaseDestroySetting), settingAutoSetup = "destroySettings", separator = true, 
					 titleLabel = "Destroy Game Object")]
		public string destroyType = typeof(Wrapper.UnityDestroySetting).ToString();
		
		/// <summary>
		/// The destroy settings.
		/// </summary>
		public Wrapper.BaseDestroySetting destroySettings = new Wrapper.UnityDestroySetting();


		//----------------------------------


		/// <summary>
		/// Setting that defines how scenes are loaded.
		/// </summary>
		[EditorHelp ("Scene Load Type", "Select how scenes will be loaded:")]
		[EditorInfo (settingBaseType = typeof(Wrapper.BaseLoadSceneSetting), settingAutoSetup = "loadSceneSettings", separator = true, 
					 titleLabel = "Load Scene")]
		public string loadSceneType = typeof(Wrapper.UnityLoadSceneSetting).ToString();
		
		/// <summary>
		/// The scene load settings.
		/// </summary>
		public Wrapper.BaseLoadSceneSetting loadSceneSettings = new Wrapper.UnityLoadSceneSetting();


		//----------------------------------


		/// <summary>
		/// Setting that defines how random numbers are generated.
		/// </summary>
		[EditorHelp ("Random Number Type", "Select how random numbers will be generated:")]
		[EditorInfo (settingBaseType = typeof(Wrapper.BaseRandomNumberSetting), settingAutoSetup = "randomNumberSettings", separator = true, 
					 titleLabel = "Random Number Generation")]
		public string randomNumberType = typeof(Wrapper.UnityRandomNumberSetting).ToString();
		
		/// <summary>
		/// The random number settings.
		/// </summary>
		public Wrapper.BaseRandomNumberSetting randomNumberSettings = new Wrapper.UnityRandomNumberSetting();
		#endregion


		//----------------------------------


		/// <summary>
		/// Called during Editor auto setup for a specific field's change (or all fields if empty string).
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup (string fieldName)
		{
			if ("instantiateSettings" == fieldName)
			{
				if (!instantiateSettings.IsType(instantiateType))
				{
					DataObject save = instantiateSettings.GetData();
					object instantiateSetting = ReflectionTypeHandler.Instance.CreateInstance(instantiateType, typeof(Wrapper.BaseInstantiateSetting));
					if (instantiateSetting is Wrapper.BaseInstantiateSetting)
					{
						instantiateSettings = (Wrapper.BaseInstantiateSetting) instantiateSetting;
						instantiateSettings.SetData(save);
					}
					else
					{
						instantiateSettings = new Wrapper.UnityInstantiateSetting();
						instantiateSettings.SetData(save);
						instantiateType = instantiateSettings.GetType().ToString();
					}
				}
			}
			else if ("destroySettings" == fieldName)
			{
				if (!destroySettings.IsType(destroyType))
				{
					DataObject save = destroySettings.GetData();
					object destroySetting = ReflectionTypeHandler.Instance.CreateInstance(destroyType, typeof(Wrapper.BaseDestroySetting));
					if (destroySetting is Wrapper.BaseDestroySetting)
					{
						destroySettings = (Wrapper.BaseDestroySetting) destroySetting;
						destroySettings.SetData(save);
					}
					else
					{
						destroySettings = new Wrapper.UnityDestroySetting();
						destroySettings.SetData(save);
						destroyType = destroySettings.GetType().ToString();
					}
				}
			}
			else if ("loadSceneSettings" == fieldName)
			{
				if (!loadSceneSettings.IsType(loadSceneType))
				{
					DataObject save = loadSceneSettings.GetData();
					object loadSceneSetting = ReflectionTypeHandler.Instance.CreateInstance(loadSceneType, typeof(Wrapper.BaseLoadSceneSetting));
					if (loadSceneSetting is Wrapper.BaseLoadSceneSetting)
					{
						loadSceneSettings = (Wrapper.BaseLoadSceneSetting) loadSceneSetting;
						loadSceneSettings.SetData(save);
					}
					else
					{
						loadSceneSettings = new Wrapper.UnityLoadSceneSetting();
						loadSceneSettings.SetData(save);
						loadSceneType = loadSceneSettings.GetType().ToString();
					}
				}
			}
			else if ("randomNumberSettings" == fieldName)
			{
				if (!randomNumberSettings.IsType(randomNumberType))
				{
					DataObject save = randomNumberSettings.GetData();
					object randomNumberSetting = ReflectionTypeHandler.Instance.CreateInstance(randomNumberType, typeof(Wrapper.BaseRandomNumberSetting));
					if (randomNumberSetting is Wrapper.BaseRandomNumberSetting)
					{
						randomNumberSettings = (Wrapper.BaseRandomNumberSetting) randomNumberSetting;
						randomNumberSettings.SetData(save);
					}
					else
					{
						randomNumberSettings = new Wrapper.UnityRandomNumberSetting();
						randomNumberSettings.SetData(save);
						randomNumberType = randomNumberSettings.GetType().ToString();
					}
				}
			}
		}


		//-------------------------------------------------------------
		// Static
		//-------------------------------------------------------------


		#region Static
		//----------------------------------

		/// <summary>
		/// Instantiate a prefab using the game's setting.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		/// <returns>The instantiated object.</returns>
		public static GameObject Instantiate (GameObject prefab)
		{
			return Maki.GameSettings.unityWrapper.instantiateSettings.Instantiate(prefab);
		}


		//----------------------------------


		/// <summary>
		/// Instantiate a prefab using the game's setting.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		/// <param name="position">Position.</param>
		/// <param name="rotation">Rotation.</param>
		/// <returns>The instantiated object.</returns>
		public static GameObject Instantiate (GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return Maki.GameSettings.unityWrapper.instantiateSettings.Instantiate(prefab, position, rotation);
		}


		//----------------------------------


		/// <summary>
		/// Destroys a game object using the game's setting, without any delay.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		public static void Destroy (GameObject gameObject)
		{
			Maki.GameSettings.unityWrapper.destroySettings.Destroy(gameObject);
		}


		//----------------------------------


		/// <summary>
		/// Destroys a game object using the game's setting, with a delay.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="time">Delay before destroing it.</param>
		public static void Destroy (GameObject gameObject, float time)
		{
			Maki.GameSettings.unityWrapper.destroySettings.Destroy(gameObject, time);
		}


		//----------------------------------


		/// <summary>
		/// Loads a scene using the game's settings.
		/// </summary>
		/// <param name="sceneName">Name of scene to load.</param>
		/// <param name="mode">Unity scene load mode.</param>
		public static void LoadScene (string sceneName, LoadSceneMode mode)
		{
			Maki.GameSettings.unityWrapper.loadSceneSettings.LoadScene(sceneName, mode);
		}


		//----------------------------------


		/// <summary>
		/// Loads a scene asynchronously using the game's settings.
		/// </summary>
		/// <param name="sceneName">Name of scene to load.</param>
		/// <param name="mode">Unity scene load mode.</param>
		public static void LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			Maki.GameSettings.unityWrapper.loadSceneSettings.LoadSceneAsync(sceneName, mode);
		}


		//----------------------------------


		/// <summary>
		/// Returns a random number between a minimum and maximum value (both included).
		/// </summary>
		/// <param name="min">Minimum value (included).</param>
		/// <param name="max">Maximum value (included).</param>
		/// <returns>Random number.</returns>
		public static int Range (int min, int max)
		{
			return Maki.GameSettings.unityWrapper.randomNumberSettings.Range(min, max);
		}
		
		
		//----------------------------------
		
		
		/// <summary>
		/// Returns a random number between a minimum and maximum value (both included).
		/// </summary>
		/// <param name="min">Minimum value (included).</param>
		/// <param name="max">Maximum value (included).</param>
		/// <returns>Random number.</returns>
		public static float Range (float min, float max)
		{
			return Maki.GameSettings.unityWrapper.randomNumberSettings.Range(min, max);
		}
		#endregion
	}
}
