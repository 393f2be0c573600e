// Stand-in for the newer version's DataObject: a typed store (one map per value kind), as 004 sets, gets and removes values; written from 004's calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace GamingIsLove.Makinom
{
	public class DataObject
	{
		// value kind (int, float, bool, string, their arrays, DataObject, DataObject[], UnityEngine.Object) -> key -> value
		private Dictionary<Type, Dictionary<string, object>> data = new Dictionary<Type, Dictionary<string, object>>();

		public DataObject()
		{
		}

		private static Type Kind(Type type)
		{
			if(type.IsEnum)
			{
				return typeof(int);
			}
			else if(typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				return typeof(UnityEngine.Object);
			}
			return type;
		}

		private void Store(Type kind, string key, object value)
		{
			Dictionary<string, object> map;
			if(!this.data.TryGetValue(kind, out map))
			{
				map = new Dictionary<string, object>();
				this.data.Add(kind, map);
			}
			map[key] = value;
		}

		private bool Find(Type kind, string key, out object value)
		{
			Dictionary<string, object> map;
			value = null;
			return this.data.TryGetValue(kind, out map) && map.TryGetValue(key, out value);
		}


		/*
		============================================================================
		Set
		============================================================================
		*/
		public void Set(string key, int value) { this.Store(typeof(int), key, value); }
		public void Set(string key, float value) { this.Store(typeof(float), key, value); }
		public void Set(string key, bool value) { this.Store(typeof(bool), key, value); }
		public void Set(string key, string value) { this.Store(typeof(string), key, value); }
		public void Set(string key, int[] value) { this.Store(typeof(int[]), key, value); }
		public void Set(string key, float[] value) { this.Store(typeof(float[]), key, value); }
		public void Set(string key, bool[] value) { this.Store(typeof(bool[]), key, value); }
		public void Set(string key, string[] value) { this.Store(typeof(string[]), key, value); }
		public void Set(string key, DataObject value) { this.Store(typeof(DataObject), key, value); }
		public void Set(string key, DataObject[] value) { this.Store(typeof(DataObject[]), key, value); }

		/// <summary>Enums are stored as int; other values under their own type.</summary>
		public void Set<T>(string key, T value)
		{
			if(typeof(T).IsEnum)
			{
				this.Store(typeof(int), key, Convert.ToInt32(value));
			}
			else
			{
				this.Store(Kind(typeof(T)), key, value);
			}
		}

		public void SetAsset(string key, UnityEngine.Object value)
		{
			this.Store(typeof(UnityEngine.Object), key, value);
		}

		/// <summary>Stores each value of the dictionary under its key (assets as assets).</summary>
		public void SetData<T>(Dictionary<string, T> values, Type type)
		{
			foreach(KeyValuePair<string, T> entry in values)
			{
				this.Store(Kind(entry.Value != null ? entry.Value.GetType() : type), entry.Key, entry.Value);
			}
		}


		/*
		============================================================================
		Get (the ref argument stays unchanged when the key is absent)
		============================================================================
		*/
		public void Get(string key, ref int value) { this.Get<int>(key, ref value); }
		public void Get(string key, ref float value) { this.Get<float>(key, ref value); }
		public void Get(string key, ref bool value) { this.Get<bool>(key, ref value); }
		public void Get(string key, ref string value) { this.Get<string>(key, ref value); }

		public void Get(string key, out string[] value)
		{
			object found;
			value = this.Find(typeof(string[]), key, out found) ? (string[])found : null;
		}

		public void Get<T>(string key, ref T value)
		{
			object found;
			if(this.Find(Kind(typeof(T)), key, out found))
			{
				value = typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), (int)found) : (T)found;
			}
		}

		public UnityEngine.Object GetAsset(string key)
		{
			object found;
			return this.Find(typeof(UnityEngine.Object), key, out found) ? (UnityEngine.Object)found : null;
		}

		public DataObject GetFile(string key)
		{
			object found;
			return this.Find(typeof(DataObject), key, out found) ? (DataObject)found : null;
		}

		public DataObject[] GetFileArray(string key)
		{
			object found;
			return this.Find(typeof(DataObject[]), key, out found) ? (DataObject[])found : null;
		}

		public bool Contains<T>(string key)
		{
			object found;
			return this.Find(Kind(typeof(T)), key, out found);
		}

		public void Remove<T>(string key)
		{
			Dictionary<string, object> map;
			if(this.data.TryGetValue(Kind(typeof(T)), out map))
			{
				map.Remove(key);
			}
		}

		public void RemoveArray<T>(string key)
		{
			this.Remove<T[]>(key);
		}


		/*
		============================================================================
		Text form (what the stand-in writes to files)
		============================================================================
		*/
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			this.Write(builder, 0);
			return builder.ToString();
		}

		private void Write(StringBuilder builder, int depth)
		{
			string indent = new string('\t', depth);
			List<string> lines = new List<string>();
			foreach(KeyValuePair<Type, Dictionary<string, object>> kind in this.data)
			{
				foreach(KeyValuePair<string, object> entry in kind.Value)
				{
					StringBuilder line = new StringBuilder();
					line.Append(indent).Append(entry.Key).Append(" = ");
					if(entry.Value is DataObject)
					{
						line.Append("{\n");
						((DataObject)entry.Value).Write(line, depth + 1);
						line.Append(indent).Append("}");
					}
					else if(entry.Value is DataObject[])
					{
						line.Append("[\n");
						foreach(DataObject element in (DataObject[])entry.Value)
						{
							line.Append(indent).Append("\t{\n");
							if(element != null)
							{
								element.Write(line, depth + 2);
							}
							line.Append(indent).Append("\t}\n");
						}
						line.Append(indent).Append("]");
					}
					else if(entry.Value is Array)
					{
						List<string> values = new List<string>();
						foreach(object element in (Array)entry.Value)
						{
							values.Add(Convert.ToString(element, System.Globalization.CultureInfo.InvariantCulture));
						}
						line.Append("[").Append(string.Join(", ", values)).Append("]");
					}
					else if(entry.Value is UnityEngine.Object)
					{
						line.Append("asset:").Append(((UnityEngine.Object)entry.Value).name);
					}
					else
					{
						line.Append(Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture));
					}
					lines.Add(line.ToString());
				}
			}
			lines.Sort(StringComparer.Ordinal);
			foreach(string line in lines)
			{
				builder.Append(line).Append("\n");
			}
		}
	}
}
