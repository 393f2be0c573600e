// Stand-in for Unity's PlayerPrefs (UnityEngine): typed values in memory, written to PlayerPrefs.txt under Application.persistentDataPath on Save and read back from it on first use. Written from the project's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		private static bool s_Loaded;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static void EnsureLoaded()
		{
			if(s_Loaded)
			{
				return;
			}
			s_Loaded = true;
			s_Values.Clear();
			string path = FilePath;
			if(!File.Exists(path))
			{
				return;
			}
			try
			{
				string[] lines = File.ReadAllLines(path, Encoding.UTF8);
				for(int i = 0; i < lines.Length; i++)
				{
					string[] parts = lines[i].Split('\t');
					if(parts.Length != 3 || parts[0].Length != 1)
					{
						continue;
					}
					string key = Unescape(parts[1]);
					string value = Unescape(parts[2]);
					switch(parts[0][0])
					{
						case 'i':
							s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
							break;
						case 'f':
							s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
							break;
						case 's':
							s_Values[key] = value;
							break;
					}
				}
			}
			catch(Exception ex)
			{
				Debug.LogWarning("PlayerPrefs couldn't be read: " + ex.Message);
			}
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string text)
		{
			StringBuilder builder = new StringBuilder(text.Length);
			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if(c == '\\' && i + 1 < text.Length)
				{
					i++;
					char next = text[i];
					builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
				}
				else
				{
					builder.Append(c);
				}
			}
			return builder.ToString();
		}

		// EngineHost.Reset: forgets the values in memory; the next use reads the file again
		internal static void ResetMemory()
		{
			s_Values.Clear();
			s_Loaded = false;
		}

		/// <summary>
		/// Values reach the file only through this method in the stub, while Unity also writes them
		/// to disk when the application quits.
		/// </summary>
		public static void Save()
		{
			EnsureLoaded();
			StringBuilder builder = new StringBuilder();
			foreach(KeyValuePair<string, object> pair in s_Values)
			{
				char type = pair.Value is int ? 'i' : pair.Value is float ? 'f' : 's';
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) :
					Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				builder.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			try
			{
				File.WriteAllText(FilePath, builder.ToString(), Encoding.UTF8);
			}
			catch(Exception ex)
			{
				Debug.LogWarning("PlayerPrefs couldn't be saved: " + ex.Message);
			}
		}

		public static void SetInt(string key, int value)
		{
			EnsureLoaded();
			s_Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			EnsureLoaded();
			s_Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			EnsureLoaded();
			s_Values[key] = value ?? "";
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			EnsureLoaded();
			object value;
			return key != null && s_Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			EnsureLoaded();
			object value;
			return key != null && s_Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			EnsureLoaded();
			object value;
			return key != null && s_Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			EnsureLoaded();
			return key != null && s_Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			EnsureLoaded();
			if(key != null)
			{
				s_Values.Remove(key);
			}
		}

		public static void DeleteAll()
		{
			EnsureLoaded();
			s_Values.Clear();
		}
	}
}
