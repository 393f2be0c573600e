// Stand-in for the newer version's small settings and value types that 004 fills (Interpolation, SceneTarget<T>, value types, ScreenFadeSettings, CustomTextCode, Sound, PathRotationSettings, GameObjectSelection): plain fields, and data holders that keep the data set on them; written from 004's calls.
using System;
using UnityEngine;

namespace GamingIsLove.Makinom
{
	/// <summary>Settings kept as the data set on them.</summary>
	public class DataHolder
	{
		private DataObject data = new DataObject();

		public virtual void SetData(DataObject data)
		{
			this.data = data != null ? data : new DataObject();
		}

		public DataObject GetData()
		{
			return this.data;
		}
	}

	public class Interpolation : DataHolder { }

	public class PathRotationSettings : DataHolder { }

	public class CustomTextCode : DataHolder { }

	public class GameObjectSelection : DataHolder { }

	public class StringValue<T>
	{
		public string value;

		public StringValue(string value)
		{
			this.value = value;
		}
	}

	public class FloatValue<T>
	{
		public float value;

		public FloatValue(float value)
		{
			this.value = value;
		}
	}

	public class Vector3Value<T>
	{
		public Vector3 value;

		public Vector3Value(Vector3 value)
		{
			this.value = value;
		}
	}

	public class SceneTarget<T>
	{
		public StringValue<T> sceneName = new StringValue<T>("");

		// the old version's scene load and position types are taken over as they are
		public object loadType;

		public object positionType;

		public FloatValue<T> spawnID = new FloatValue<T>(0);

		public Vector3Value<T> position = new Vector3Value<T>(Vector3.zero);

		public Vector3Value<T> rotation = new Vector3Value<T>(Vector3.zero);

		public Vector3Value<T> scale = new Vector3Value<T>(Vector3.one);
	}

	public class ScreenFadeSettings
	{
		public bool useFadeOut = true;

		public DataHolder fadeOut = new DataHolder();

		public bool waitFadeIn = false;

		public bool useFadeIn = true;

		public DataHolder fadeIn = new DataHolder();
	}

	public class Sound
	{
		public AssetSelection<SoundTypeAsset> soundType = new AssetSelection<SoundTypeAsset>();

		public AssetSelection<AudioClip> audioClip = new AssetSelection<AudioClip>();
	}
}
