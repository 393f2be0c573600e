/*
 * A typed store of named values: the form in which every project setting, schematic, save game
 * and stored variable set is kept, copied and written.
 *
 * Each value is kept under its key in the store of its kind: bool, int, float, string, data (a
 * nested DataObject), asset (a reference to a UnityEngine.Object, kept by name), and an array of
 * each of these. One key can hold a value in several kinds at once, and a value is only found
 * when asked for in its own kind: Contains<int>("type") is false while "type" holds a string.
 * Other types are mapped onto these kinds:
 * - enums are stored as their name (string) and read from a name or an int;
 * - Vector2/3/4, Quaternion, Color and Rect as a float array (x, y, z, w / r, g, b, a /
 *   x, y, width, height), arrays of them as one flat float array;
 * - AnimationCurve as a float array of (time, value, inTangent, outTangent) per key;
 * - LayerMask as an int; double as a float; long, short and byte as an int;
 * - a List<T> as an array of T.
 * Reading converts an int to a float when no float is stored under the key (Contains<float>
 * stays false then), and an int or a name to an enum.
 *
 * The XML form (GetDataFile(name, indent).GetXML(), read back by Makinom.XML.XMLParser):
 *
 *   <data name="fileName">
 *     <bool name="active">true</bool>
 *     <int name="count">3</int>
 *     <float name="speed">0.1</float>                  (invariant culture, round-trip format)
 *     <string name="type">Makinom.FloatValue_ValueType</string>
 *     <string name="title"></string>                   (empty string)
 *     <string name="note" null="true"/>                (null string)
 *     <string name="odd" encoding="base64">...</string> (text with characters XML can't hold,
 *                                                       as base64 of its UTF-16LE code units)
 *     <data name="settings"> ...same content... </data>
 *     <asset name="icon" type="UnityEngine.Texture">Icons/Hero</asset>
 *     <floatArray name="position">1 2.5 0</floatArray> (bool, int and float arrays: values
 *                                                       separated by white space)
 *     <stringArray name="text"><string>Hi</string><string null="true"/></stringArray>
 *     <dataArray name="node"><data>...</data><data null="true"/></dataArray>
 *     <assetArray name="clips"><asset type="UnityEngine.AudioClip">Step</asset></assetArray>
 *     <intArray name="empty"></intArray>               (empty array: no values or items)
 *     <intArray name="none" null="true"/>              (null array)
 *   </data>
 *
 * A key that XML can't hold is written as name64="base64 of its UTF-16LE code units". An asset
 * is found by its name through the AssetLookUp given to the parser, else through
 * Resources.Load(name, type); the type attribute is optional. A nested object whose class is
 * not the declared one carries that class in the string "_type" (DataSerializer.TYPE).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using UnityEngine;
using Makinom.XML;

namespace Makinom
{
	public class DataObject
	{
		// kinds; an array of a kind is stored in the slot kind + ARRAY
		internal const int BOOL = 0;
		internal const int INT = 1;
		internal const int FLOAT = 2;
		internal const int STRING = 3;
		internal const int DATA = 4;
		internal const int ASSET = 5;
		internal const int ARRAY = 6;
		private const int NONE = -1;

		private static readonly string[] ElementNames = new string[]
		{
			"bool", "int", "float", "string", "data", "asset",
			"boolArray", "intArray", "floatArray", "stringArray", "dataArray", "assetArray"
		};

		// Names that assets found by name were loaded under, so they are written back the same way.
		private static readonly ConditionalWeakTable<UnityEngine.Object, string> AssetNames =
			new ConditionalWeakTable<UnityEngine.Object, string>();

		private Dictionary<string, object>[] stores = new Dictionary<string, object>[12];

		// keys in the order they were first set, for writing
		private List<KeyValuePair<int, string>> order = new List<KeyValuePair<int, string>>();

		public DataObject()
		{
		}


		/*
		============================================================================
		Asset references
		============================================================================
		*/
		internal sealed class AssetReference
		{
			public string name;
			public string typeName;
			public UnityEngine.Object asset;
			public AssetLookUp lookUp;

			public AssetReference(UnityEngine.Object asset)
			{
				this.asset = asset;
				this.name = GetAssetName(asset);
				this.typeName = asset.GetType().FullName;
			}

			public AssetReference(string name, string typeName, AssetLookUp lookUp)
			{
				this.name = name != null ? name : "";
				this.typeName = typeName;
				this.lookUp = lookUp;
			}

			/// <summary>
			/// Whether the reference can stand for an asset of the type.
			/// </summary>
			public bool Fits(Type type)
			{
				if(this.asset != null)
				{
					return type.IsInstanceOfType(this.asset);
				}
				if(!string.IsNullOrEmpty(this.typeName))
				{
					Type stored = TypeHandler.GetType(this.typeName);
					if(stored != null)
					{
						return type.IsAssignableFrom(stored) || stored.IsAssignableFrom(type);
					}
				}
				return true;
			}

			/// <summary>
			/// Gets the asset as the type: the known object, else by name through the look up,
			/// else through Resources.
			/// </summary>
			public UnityEngine.Object Resolve(Type type)
			{
				if(this.asset != null && type.IsInstanceOfType(this.asset))
				{
					return this.asset;
				}
				if(string.IsNullOrEmpty(this.name))
				{
					return null;
				}
				Type loadType = type;
				if(!string.IsNullOrEmpty(this.typeName))
				{
					Type stored = TypeHandler.GetType(this.typeName);
					if(stored != null && type.IsAssignableFrom(stored))
					{
						loadType = stored;
					}
				}
				UnityEngine.Object found = null;
				if(this.lookUp != null)
				{
					found = this.lookUp.Find(this.name, loadType);
				}
				if(found == null)
				{
					found = Resources.Load(this.name, loadType);
				}
				if(found != null)
				{
					if(this.asset == null)
					{
						this.asset = found;
					}
					if(!found.name.Equals(this.name))
					{
						AssetNames.AddOrUpdate(found, this.name);
					}
				}
				return found;
			}
		}


		/// <summary>
		/// The name data refers to the asset by: the name it was loaded under, else its own name.
		/// </summary>
		internal static string GetAssetName(UnityEngine.Object asset)
		{
			string stored;
			return AssetNames.TryGetValue(asset, out stored) ? stored : asset.name;
		}


		/*
		============================================================================
		Contains
		============================================================================
		*/
		/// <summary>
		/// Whether a value of the type's kind is stored under the key (null values don't count).
		/// </summary>
		public bool Contains<T>(string key)
		{
			object value;
			if(typeof(T) == typeof(float) || typeof(T) == typeof(double))
			{
				// an int can be read as a float, but isn't one
				return this.TryGetStored(FLOAT, key, out value) && value != null;
			}
			return this.TryGet(key, typeof(T), out value) && value != null;
		}

		/// <summary>
		/// Whether an array of the type's kind is stored under the key (null arrays don't count).
		/// </summary>
		public bool ContainsArray<T>(string key)
		{
			if(typeof(T) == typeof(float) || typeof(T) == typeof(double))
			{
				object stored;
				return this.TryGetStored(FLOAT + ARRAY, key, out stored) && stored != null;
			}
			Array value;
			return this.TryGetArray(key, typeof(T), out value) && value != null;
		}


		/*
		============================================================================
		Get
		============================================================================
		*/
		/// <summary>
		/// Reads the value stored under the key in the type's kind into value; value stays as it is
		/// when there is none. Returns true when a value was read.
		/// </summary>
		public bool Get<T>(string key, ref T value)
		{
			object stored;
			if(this.TryGet(key, typeof(T), out stored))
			{
				value = stored != null ? (T)stored : default(T);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the array stored under the key in the type's kind; null when there is none.
		/// </summary>
		public bool Get<T>(string key, out T[] value)
		{
			Array stored;
			if(this.TryGetArray(key, typeof(T), out stored))
			{
				value = (T[])stored;
				return true;
			}
			value = null;
			return false;
		}

		/// <summary>
		/// The nested data object stored under the key, or null.
		/// </summary>
		public DataObject GetFile(string key)
		{
			object value;
			return this.TryGetStored(DATA, key, out value) ? value as DataObject : null;
		}

		/// <summary>
		/// The array of data objects stored under the key, or null.
		/// </summary>
		public DataObject[] GetFileArray(string key)
		{
			object value;
			return this.TryGetStored(DATA + ARRAY, key, out value) ? value as DataObject[] : null;
		}

		/// <summary>
		/// All single values of the given type's kind, by key, read as T; null when there are none.
		/// </summary>
		public Dictionary<string, T> GetData<T>(Type type)
		{
			int slot = GetSlot(type != null ? type : typeof(T));
			Dictionary<string, T> result = null;
			if(slot != NONE && this.stores[slot] != null && this.stores[slot].Count > 0)
			{
				result = new Dictionary<string, T>();
				foreach(KeyValuePair<string, object> pair in this.stores[slot])
				{
					object value;
					if(this.TryGet(pair.Key, typeof(T), out value))
					{
						result[pair.Key] = value != null ? (T)value : default(T);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// All arrays of the given type's kind, by key, read as T[]; null when there are none.
		/// </summary>
		public Dictionary<string, T[]> GetArrayData<T>(Type type)
		{
			int slot = GetSlot(type != null ? type : typeof(T));
			Dictionary<string, T[]> result = null;
			if(slot != NONE && slot < ARRAY &&
				this.stores[slot + ARRAY] != null && this.stores[slot + ARRAY].Count > 0)
			{
				result = new Dictionary<string, T[]>();
				foreach(KeyValuePair<string, object> pair in this.stores[slot + ARRAY])
				{
					Array value;
					if(this.TryGetArray(pair.Key, typeof(T), out value))
					{
						result[pair.Key] = (T[])value;
					}
				}
			}
			return result;
		}


		/*
		============================================================================
		Set
		============================================================================
		*/
		/// <summary>
		/// Stores the value under the key in its type's kind, replacing a value of that kind.
		/// Values of other types than the ones listed at the top of this file are ignored.
		/// </summary>
		public void Set<T>(string key, T value)
		{
			this.SetValue(key, typeof(T), value);
		}

		/// <summary>
		/// Stores the array under the key in its element type's kind, replacing an array of that
		/// kind. A null array is kept as null.
		/// </summary>
		public void Set<T>(string key, T[] value)
		{
			this.SetArray(key, typeof(T), value);
		}

		/// <summary>
		/// Stores every value of the dictionary under its key, in the given type's kind.
		/// </summary>
		public void SetData<T>(Dictionary<string, T> values, Type type)
		{
			if(values != null)
			{
				foreach(KeyValuePair<string, T> pair in values)
				{
					this.SetValue(pair.Key, type != null ? type : typeof(T), pair.Value);
				}
			}
		}

		/// <summary>
		/// The XML form of this data object in a data file with the given name.
		/// With indent, each value stands on its own line.
		/// </summary>
		public DataFile GetDataFile(string name, bool indent)
		{
			List<UnityEngine.Object> assets = new List<UnityEngine.Object>();
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = indent;
			settings.IndentChars = "\t";
			settings.NewLineChars = "\n";
			settings.NewLineHandling = NewLineHandling.Entitize;
			using(XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				writer.WriteStartElement("data");
				if(!string.IsNullOrEmpty(name))
				{
					WriteKey(writer, name);
				}
				this.WriteContent(writer, assets);
				writer.WriteEndElement();
			}
			return new DataFile(name, builder.ToString(), assets.ToArray());
		}


		/*
		============================================================================
		Kinds and conversions
		============================================================================
		*/
		private static bool IsVectorType(Type type)
		{
			return type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) ||
				type == typeof(Quaternion) || type == typeof(Color) || type == typeof(Rect);
		}

		private static int VectorSize(Type type)
		{
			return type == typeof(Vector2) ? 2 : (type == typeof(Vector3) ? 3 : 4);
		}

		/// <summary>
		/// The slot a single value of the type is stored in, or NONE.
		/// </summary>
		private static int GetSlot(Type type)
		{
			if(type == typeof(bool))
			{
				return BOOL;
			}
			else if(type == typeof(int) || type == typeof(long) || type == typeof(short) ||
				type == typeof(byte) || type == typeof(sbyte) || type == typeof(ushort) ||
				type == typeof(uint) || type == typeof(LayerMask))
			{
				return INT;
			}
			else if(type == typeof(float) || type == typeof(double))
			{
				return FLOAT;
			}
			else if(type == typeof(string) || type.IsEnum)
			{
				return STRING;
			}
			else if(type == typeof(DataObject))
			{
				return DATA;
			}
			else if(typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				return ASSET;
			}
			else if(IsVectorType(type) || type == typeof(AnimationCurve))
			{
				return FLOAT + ARRAY;
			}
			else if(type.IsArray && type.GetArrayRank() == 1)
			{
				int slot = GetSlot(type.GetElementType());
				return slot != NONE && slot < ARRAY ? slot + ARRAY : (slot == FLOAT + ARRAY ? slot : NONE);
			}
			else if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return GetSlot(type.GetGenericArguments()[0].MakeArrayType());
			}
			return NONE;
		}

		private Dictionary<string, object> Store(int slot)
		{
			if(this.stores[slot] == null)
			{
				this.stores[slot] = new Dictionary<string, object>();
			}
			return this.stores[slot];
		}

		private void Put(int slot, string key, object value)
		{
			if(key == null)
			{
				return;
			}
			Dictionary<string, object> store = this.Store(slot);
			if(!store.ContainsKey(key))
			{
				this.order.Add(new KeyValuePair<int, string>(slot, key));
			}
			store[key] = value;
		}

		private bool TryGetStored(int slot, string key, out object value)
		{
			value = null;
			return key != null && this.stores[slot] != null && this.stores[slot].TryGetValue(key, out value);
		}

		/// <summary>
		/// Stores a value of the given type (the value's own type when the given one is unknown).
		/// </summary>
		internal void SetValue(string key, Type type, object value)
		{
			if(value != null && (type == typeof(object) || type.IsInterface || GetSlot(type) == NONE))
			{
				type = value.GetType();
			}
			if(type.IsArray)
			{
				this.SetArray(key, type.GetElementType(), (Array)value);
				return;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				Array array = null;
				if(value != null)
				{
					IList list = (IList)value;
					array = Array.CreateInstance(elementType, list.Count);
					list.CopyTo(array, 0);
				}
				this.SetArray(key, elementType, array);
				return;
			}
			int slot = GetSlot(type);
			if(slot == BOOL)
			{
				this.Put(BOOL, key, value != null ? (object)(bool)value : false);
			}
			else if(slot == INT)
			{
				this.Put(INT, key, ToInt(value));
			}
			else if(slot == FLOAT)
			{
				this.Put(FLOAT, key, value != null ? Convert.ToSingle(value, CultureInfo.InvariantCulture) : 0f);
			}
			else if(slot == STRING)
			{
				this.Put(STRING, key, value != null ? (type.IsEnum ? value.ToString() : (string)value) : null);
			}
			else if(slot == DATA)
			{
				this.Put(DATA, key, value);
			}
			else if(slot == ASSET)
			{
				UnityEngine.Object asset = value as UnityEngine.Object;
				this.Put(ASSET, key, asset != null ? new AssetReference(asset) : null);
			}
			else if(slot == FLOAT + ARRAY)
			{
				this.Put(FLOAT + ARRAY, key, value != null ? ToFloatArray(type, value) : null);
			}
		}

		private static int ToInt(object value)
		{
			if(value == null)
			{
				return 0;
			}
			else if(value is LayerMask)
			{
				return ((LayerMask)value).value;
			}
			else if(value is uint)
			{
				return unchecked((int)(uint)value);
			}
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Stores an array with elements of the given type.
		/// </summary>
		internal void SetArray(string key, Type elementType, Array value)
		{
			if(value != null && (elementType == typeof(object) || elementType.IsInterface))
			{
				elementType = value.GetType().GetElementType();
			}
			int slot = GetSlot(elementType);
			if(slot == NONE || slot >= ARRAY)
			{
				if(slot == FLOAT + ARRAY && (IsVectorType(elementType)))
				{
					// vectors are flattened into one float array
					float[] flat = null;
					if(value != null)
					{
						int size = VectorSize(elementType);
						flat = new float[value.Length * size];
						for(int i = 0; i < value.Length; i++)
						{
							Array.Copy(ToFloatArray(elementType, value.GetValue(i)), 0, flat, i * size, size);
						}
					}
					this.Put(FLOAT + ARRAY, key, flat);
				}
				return;
			}
			object stored = null;
			if(value != null)
			{
				if(slot == BOOL)
				{
					bool[] array = new bool[value.Length];
					for(int i = 0; i < array.Length; i++)
					{
						array[i] = (bool)value.GetValue(i);
					}
					stored = array;
				}
				else if(slot == INT)
				{
					int[] array = new int[value.Length];
					for(int i = 0; i < array.Length; i++)
					{
						array[i] = ToInt(value.GetValue(i));
					}
					stored = array;
				}
				else if(slot == FLOAT)
				{
					float[] array = new float[value.Length];
					for(int i = 0; i < array.Length; i++)
					{
						array[i] = Convert.ToSingle(value.GetValue(i), CultureInfo.InvariantCulture);
					}
					stored = array;
				}
				else if(slot == STRING)
				{
					string[] array = new string[value.Length];
					for(int i = 0; i < array.Length; i++)
					{
						object element = value.GetValue(i);
						array[i] = element != null ? element.ToString() : null;
					}
					stored = array;
				}
				else if(slot == DATA)
				{
					DataObject[] array = new DataObject[value.Length];
					Array.Copy(value, array, array.Length);
					stored = array;
				}
				else if(slot == ASSET)
				{
					AssetReference[] array = new AssetReference[value.Length];
					for(int i = 0; i < array.Length; i++)
					{
						UnityEngine.Object asset = value.GetValue(i) as UnityEngine.Object;
						array[i] = asset != null ? new AssetReference(asset) : null;
					}
					stored = array;
				}
			}
			this.Put(slot + ARRAY, key, stored);
		}

		/// <summary>
		/// Writes the string stored under the key before the other values.
		/// </summary>
		internal void MoveStringToFront(string key)
		{
			int index = this.order.IndexOf(new KeyValuePair<int, string>(STRING, key));
			if(index > 0)
			{
				KeyValuePair<int, string> entry = this.order[index];
				this.order.RemoveAt(index);
				this.order.Insert(0, entry);
			}
		}

		internal void SetAssetReference(string key, AssetReference reference)
		{
			this.Put(ASSET, key, reference);
		}

		internal void SetAssetReferenceArray(string key, AssetReference[] references)
		{
			this.Put(ASSET + ARRAY, key, references);
		}

		private static float[] ToFloatArray(Type type, object value)
		{
			if(value is Vector2)
			{
				Vector2 v = (Vector2)value;
				return new float[] { v.x, v.y };
			}
			else if(value is Vector3)
			{
				Vector3 v = (Vector3)value;
				return new float[] { v.x, v.y, v.z };
			}
			else if(value is Vector4)
			{
				Vector4 v = (Vector4)value;
				return new float[] { v.x, v.y, v.z, v.w };
			}
			else if(value is Quaternion)
			{
				Quaternion q = (Quaternion)value;
				return new float[] { q.x, q.y, q.z, q.w };
			}
			else if(value is Color)
			{
				Color c = (Color)value;
				return new float[] { c.r, c.g, c.b, c.a };
			}
			else if(value is Rect)
			{
				Rect r = (Rect)value;
				return new float[] { r.x, r.y, r.width, r.height };
			}
			else if(value is AnimationCurve)
			{
				Keyframe[] keys = ((AnimationCurve)value).keys;
				float[] array = new float[keys.Length * 4];
				for(int i = 0; i < keys.Length; i++)
				{
					array[i * 4] = keys[i].time;
					array[i * 4 + 1] = keys[i].value;
					array[i * 4 + 2] = keys[i].inTangent;
					array[i * 4 + 3] = keys[i].outTangent;
				}
				return array;
			}
			return (float[])value;
		}

		/// <summary>
		/// Reads a vector-like value from a float array at the index; false when it is too short.
		/// </summary>
		private static bool FromFloatArray(Type type, float[] array, int index, out object value)
		{
			value = null;
			int size = VectorSize(type);
			int available = array.Length - index;
			if(type == typeof(Color) && available == 3)
			{
				value = new Color(array[index], array[index + 1], array[index + 2], 1f);
				return true;
			}
			if(available < size)
			{
				return false;
			}
			if(type == typeof(Vector2))
			{
				value = new Vector2(array[index], array[index + 1]);
			}
			else if(type == typeof(Vector3))
			{
				value = new Vector3(array[index], array[index + 1], array[index + 2]);
			}
			else if(type == typeof(Vector4))
			{
				value = new Vector4(array[index], array[index + 1], array[index + 2], array[index + 3]);
			}
			else if(type == typeof(Quaternion))
			{
				value = new Quaternion(array[index], array[index + 1], array[index + 2], array[index + 3]);
			}
			else if(type == typeof(Color))
			{
				value = new Color(array[index], array[index + 1], array[index + 2], array[index + 3]);
			}
			else if(type == typeof(Rect))
			{
				value = new Rect(array[index], array[index + 1], array[index + 2], array[index + 3]);
			}
			return value != null;
		}

		private static bool ToEnum(Type type, object stored, out object value)
		{
			value = null;
			if(stored is string)
			{
				string name = ((string)stored).Trim();
				if(name.Length > 0)
				{
					try
					{
						value = Enum.Parse(type, name, true);
						return true;
					}
					catch(ArgumentException)
					{
					}
					catch(OverflowException)
					{
					}
				}
				return false;
			}
			else if(stored is int)
			{
				value = Enum.ToObject(type, (int)stored);
				return true;
			}
			return false;
		}

		private static object ConvertInt(Type type, int value)
		{
			if(type == typeof(LayerMask))
			{
				LayerMask mask = value;
				return mask;
			}
			else if(type == typeof(uint))
			{
				return unchecked((uint)value);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a single value of the type under the key. Returns false when the key holds no
		/// value of the type's kind; value is null for a stored null.
		/// </summary>
		internal bool TryGet(string key, Type type, out object value)
		{
			value = null;
			object stored;
			if(type.IsArray)
			{
				Array array;
				bool found = this.TryGetArray(key, type.GetElementType(), out array);
				value = array;
				return found;
			}
			else if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Array array;
				if(this.TryGetArray(key, type.GetGenericArguments()[0], out array))
				{
					value = array != null ? Activator.CreateInstance(type, array) : null;
					return true;
				}
				return false;
			}
			else if(type == typeof(bool))
			{
				if(this.TryGetStored(BOOL, key, out stored))
				{
					value = stored;
					return true;
				}
			}
			else if(type == typeof(int))
			{
				if(this.TryGetStored(INT, key, out stored))
				{
					value = stored;
					return true;
				}
			}
			else if(type == typeof(float) || type == typeof(double))
			{
				if(this.TryGetStored(FLOAT, key, out stored) ||
					this.TryGetStored(INT, key, out stored))
				{
					value = Convert.ChangeType(stored, type, CultureInfo.InvariantCulture);
					return true;
				}
			}
			else if(type == typeof(string))
			{
				if(this.TryGetStored(STRING, key, out stored))
				{
					value = stored;
					return true;
				}
			}
			else if(type.IsEnum)
			{
				if(this.TryGetStored(STRING, key, out stored) && ToEnum(type, stored, out value))
				{
					return true;
				}
				if(this.TryGetStored(INT, key, out stored) && ToEnum(type, stored, out value))
				{
					return true;
				}
			}
			else if(type == typeof(DataObject))
			{
				if(this.TryGetStored(DATA, key, out stored))
				{
					value = stored;
					return true;
				}
			}
			else if(typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				if(this.TryGetStored(ASSET, key, out stored))
				{
					AssetReference reference = stored as AssetReference;
					if(reference == null)
					{
						return true;
					}
					else if(reference.Fits(type))
					{
						value = reference.Resolve(type);
						return true;
					}
				}
			}
			else if(IsVectorType(type))
			{
				if(this.TryGetStored(FLOAT + ARRAY, key, out stored) && stored != null)
				{
					return FromFloatArray(type, (float[])stored, 0, out value);
				}
			}
			else if(type == typeof(AnimationCurve))
			{
				if(this.TryGetStored(FLOAT + ARRAY, key, out stored))
				{
					float[] array = stored as float[];
					if(array != null)
					{
						Keyframe[] keys = new Keyframe[array.Length / 4];
						for(int i = 0; i < keys.Length; i++)
						{
							keys[i] = new Keyframe(array[i * 4], array[i * 4 + 1], array[i * 4 + 2], array[i * 4 + 3]);
						}
						value = new AnimationCurve(keys);
					}
					return true;
				}
			}
			else if(GetSlot(type) == INT)
			{
				if(this.TryGetStored(INT, key, out stored))
				{
					value = ConvertInt(type, (int)stored);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reads an array with elements of the type under the key. Returns false when the key holds
		/// no array of the type's kind; value is null for a stored null array.
		/// </summary>
		internal bool TryGetArray(string key, Type elementType, out Array value)
		{
			value = null;
			object stored;
			if(elementType == typeof(bool) || elementType == typeof(string) ||
				elementType == typeof(DataObject) || elementType == typeof(int))
			{
				int slot = GetSlot(elementType) + ARRAY;
				if(this.TryGetStored(slot, key, out stored))
				{
					value = stored != null ? (Array)((Array)stored).Clone() : null;
					return true;
				}
			}
			else if(elementType == typeof(float) || elementType == typeof(double))
			{
				if(this.TryGetStored(FLOAT + ARRAY, key, out stored) ||
					this.TryGetStored(INT + ARRAY, key, out stored))
				{
					if(stored != null)
					{
						Array source = (Array)stored;
						value = Array.CreateInstance(elementType, source.Length);
						for(int i = 0; i < source.Length; i++)
						{
							value.SetValue(Convert.ChangeType(source.GetValue(i), elementType, CultureInfo.InvariantCulture), i);
						}
					}
					return true;
				}
			}
			else if(elementType.IsEnum)
			{
				if(this.TryGetStored(STRING + ARRAY, key, out stored) ||
					this.TryGetStored(INT + ARRAY, key, out stored))
				{
					if(stored != null)
					{
						Array source = (Array)stored;
						value = Array.CreateInstance(elementType, source.Length);
						for(int i = 0; i < source.Length; i++)
						{
							object element;
							if(ToEnum(elementType, source.GetValue(i), out element))
							{
								value.SetValue(element, i);
							}
						}
					}
					return true;
				}
			}
			else if(typeof(UnityEngine.Object).IsAssignableFrom(elementType))
			{
				if(this.TryGetStored(ASSET + ARRAY, key, out stored))
				{
					if(stored != null)
					{
						AssetReference[] source = (AssetReference[])stored;
						value = Array.CreateInstance(elementType, source.Length);
						for(int i = 0; i < source.Length; i++)
						{
							if(source[i] != null && source[i].Fits(elementType))
							{
								value.SetValue(source[i].Resolve(elementType), i);
							}
						}
					}
					return true;
				}
			}
			else if(IsVectorType(elementType))
			{
				if(this.TryGetStored(FLOAT + ARRAY, key, out stored))
				{
					if(stored != null)
					{
						float[] source = (float[])stored;
						int size = VectorSize(elementType);
						if(source.Length % size != 0 && !(elementType == typeof(Color) && source.Length == 3))
						{
							return false;
						}
						value = Array.CreateInstance(elementType, Math.Max(source.Length / size, source.Length > 0 ? 1 : 0));
						for(int i = 0; i < value.Length; i++)
						{
							object element;
							FromFloatArray(elementType, source, i * size, out element);
							value.SetValue(element, i);
						}
					}
					return true;
				}
			}
			else if(GetSlot(elementType) == INT)
			{
				if(this.TryGetStored(INT + ARRAY, key, out stored))
				{
					if(stored != null)
					{
						int[] source = (int[])stored;
						value = Array.CreateInstance(elementType, source.Length);
						for(int i = 0; i < source.Length; i++)
						{
							value.SetValue(ConvertInt(elementType, source[i]), i);
						}
					}
					return true;
				}
			}
			return false;
		}


		/*
		============================================================================
		XML writing
		============================================================================
		*/
		/// <summary>
		/// Whether XML can hold the text as it is.
		/// </summary>
		internal static bool IsXmlSafe(string text)
		{
			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if(char.IsHighSurrogate(c))
				{
					if(i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
					{
						i++;
						continue;
					}
					return false;
				}
				if(!(c == '\t' || c == '\n' || c == '\r' ||
					(c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Base64 of the text's UTF-16LE code units (kept exactly, lone surrogates too).
		/// </summary>
		internal static string ToBase64(string text)
		{
			byte[] bytes = new byte[text.Length * 2];
			for(int i = 0; i < text.Length; i++)
			{
				bytes[i * 2] = (byte)(text[i] & 0xFF);
				bytes[i * 2 + 1] = (byte)(text[i] >> 8);
			}
			return Convert.ToBase64String(bytes);
		}

		internal static string FromBase64(string text)
		{
			byte[] bytes = Convert.FromBase64String(text.Trim());
			char[] chars = new char[bytes.Length / 2];
			for(int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char)(bytes[i * 2] | (bytes[i * 2 + 1] << 8));
			}
			return new string(chars);
		}

		internal static string FloatToString(float value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		private static void WriteKey(XmlWriter writer, string key)
		{
			if(IsXmlSafe(key))
			{
				writer.WriteAttributeString("name", key);
			}
			else
			{
				writer.WriteAttributeString("name64", ToBase64(key));
			}
		}

		private static void WriteNull(XmlWriter writer)
		{
			writer.WriteAttributeString("null", "true");
		}

		private static void WriteString(XmlWriter writer, string value)
		{
			if(value == null)
			{
				WriteNull(writer);
			}
			else if(IsXmlSafe(value))
			{
				writer.WriteString(value);
			}
			else
			{
				writer.WriteAttributeString("encoding", "base64");
				writer.WriteString(ToBase64(value));
			}
		}

		private static void WriteAsset(XmlWriter writer, AssetReference reference, List<UnityEngine.Object> assets)
		{
			if(reference == null)
			{
				WriteNull(writer);
				return;
			}
			if(!string.IsNullOrEmpty(reference.typeName))
			{
				writer.WriteAttributeString("type", reference.typeName);
			}
			if(reference.asset != null && !assets.Contains(reference.asset))
			{
				assets.Add(reference.asset);
			}
			WriteString(writer, reference.name);
		}

		private void WriteContent(XmlWriter writer, List<UnityEngine.Object> assets)
		{
			for(int i = 0; i < this.order.Count; i++)
			{
				int slot = this.order[i].Key;
				string key = this.order[i].Value;
				object value = this.stores[slot][key];

				writer.WriteStartElement(ElementNames[slot]);
				WriteKey(writer, key);
				if(value == null)
				{
					WriteNull(writer);
				}
				else if(slot == BOOL)
				{
					writer.WriteString((bool)value ? "true" : "false");
				}
				else if(slot == INT)
				{
					writer.WriteString(((int)value).ToString(CultureInfo.InvariantCulture));
				}
				else if(slot == FLOAT)
				{
					writer.WriteString(FloatToString((float)value));
				}
				else if(slot == STRING)
				{
					WriteString(writer, (string)value);
				}
				else if(slot == DATA)
				{
					((DataObject)value).WriteContent(writer, assets);
				}
				else if(slot == ASSET)
				{
					WriteAsset(writer, (AssetReference)value, assets);
				}
				else if(slot == BOOL + ARRAY || slot == INT + ARRAY || slot == FLOAT + ARRAY)
				{
					Array array = (Array)value;
					StringBuilder text = new StringBuilder();
					for(int j = 0; j < array.Length; j++)
					{
						if(j > 0)
						{
							text.Append(' ');
						}
						object element = array.GetValue(j);
						if(element is bool)
						{
							text.Append((bool)element ? "true" : "false");
						}
						else if(element is int)
						{
							text.Append(((int)element).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							text.Append(FloatToString((float)element));
						}
					}
					writer.WriteString(text.ToString());
				}
				else if(slot == STRING + ARRAY)
				{
					string[] array = (string[])value;
					for(int j = 0; j < array.Length; j++)
					{
						writer.WriteStartElement("string");
						WriteString(writer, array[j]);
						writer.WriteEndElement();
					}
				}
				else if(slot == DATA + ARRAY)
				{
					DataObject[] array = (DataObject[])value;
					for(int j = 0; j < array.Length; j++)
					{
						writer.WriteStartElement("data");
						if(array[j] == null)
						{
							WriteNull(writer);
						}
						else
						{
							array[j].WriteContent(writer, assets);
						}
						writer.WriteEndElement();
					}
				}
				else if(slot == ASSET + ARRAY)
				{
					AssetReference[] array = (AssetReference[])value;
					for(int j = 0; j < array.Length; j++)
					{
						writer.WriteStartElement("asset");
						WriteAsset(writer, array[j], assets);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
		}
	}
}
