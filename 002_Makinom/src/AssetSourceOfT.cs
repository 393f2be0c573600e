/*
 * Holds one asset of type T through a selectable asset source (settings), by default a direct
 * reference (ReferenceAssetSource<T>). The type string names the source class (its generic type
 * name, e.g. "Makinom.ReferenceAssetSource`1"), and EditorAutoSetup keeps settings an instance of
 * that class, closed with T. source is the asset the settings supply, and the holder converts to
 * T, so callers use it where the asset is needed.
 * Upgrade reads data of the older form that stored the asset itself under a key.
 */
using System;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// An asset supplied by an asset source.
	/// </summary>
	/// <typeparam name="T">The type of asset.</typeparam>
	public class AssetSource<T> : AssetSource where T : UnityEngine.Object
	{
		[EditorHelp("Asset Source", "Select how the asset will be supplied.", "")]
		[EditorInfo(settingBaseType = typeof(BaseAssetSource), settingAutoSetup = "settings", noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public string type = ReflectionTypeHandler.GetGenericTypeName(typeof(ReferenceAssetSource<T>));

		/// <summary>
		/// The asset source, always an instance of the class type names.
		/// </summary>
		public BaseAssetSource<T> settings = new ReferenceAssetSource<T>();

		public AssetSource()
		{
		}

		/// <summary>
		/// The asset the source supplies, or null.
		/// </summary>
		public T source
		{
			get { return settings != null ? settings.Get() : null; }
		}

		/// <summary>
		/// Loads the asset the source supplies as type A (e.g. the asset type itself); null when
		/// there is none or it isn't an A.
		/// </summary>
		public A Load<A>() where A : UnityEngine.Object
		{
			return source as A;
		}

		#region AssetSource overrides

		public override BaseAssetSource Source
		{
			get { return settings; }
		}

		public override string GetSettingsType()
		{
			return type;
		}

		public override void SetSettingsType(string type)
		{
			this.type = type;
			EditorAutoSetup("settings");
		}

		public override Type GetAssetType()
		{
			return typeof(T);
		}

		public override bool HasAsset
		{
			get { return settings != null && settings.HasAsset; }
		}
		#endregion

		/// <summary>
		/// The asset, or null when the source has none.
		/// </summary>
		public static implicit operator T(AssetSource<T> assetSource)
		{
			return assetSource != null ? assetSource.source : null;
		}

		/// <summary>
		/// Replaces the source by one of the class type names when they differ. The settings both
		/// classes share are carried over; a type that names no asset source class for T falls back
		/// to the reference source, and type is set to match it.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if (settings == null || !settings.IsType(type))
			{
				DataObject data = settings != null ? settings.GetData() : null;
				object o = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseAssetSource<T>));

				if (o is BaseAssetSource<T>)
				{
					settings = (BaseAssetSource<T>)o;
				}
				else
				{
					settings = new ReferenceAssetSource<T>();
					type = settings.GetGenericTypeName();
				}
				if (data != null)
				{
					settings.SetData(data);
				}
			}
		}

		/// <summary>
		/// Reads the older form of the data, which stored the asset itself under the key: the
		/// asset becomes a reference source. Data in the current form is left alone.
		/// </summary>
		/// <param name="data">The data holding the key.</param>
		/// <param name="key">The key the asset was stored under.</param>
		public void Upgrade(DataObject data, string key)
		{
			if (data != null && data.Contains<T>(key))
			{
				T asset = null;
				data.Get<T>(key, ref asset);

				ReferenceAssetSource<T> reference = new ReferenceAssetSource<T>();
				reference.asset = asset;
				settings = reference;
				type = settings.GetGenericTypeName();
			}
		}

		public override string ToString()
		{
			return settings != null ? settings.ToString() : "";
		}
	}
}
