/*
 * Tests that Makinom data survives being written and read back. Settings objects go out as XML
 * through GetDataFile().GetXML() and come back through XMLParser.Parse(). Whole save games go to
 * files in a temporary folder made for each test. Several tests write under the de-DE culture and
 * read under en-US, so any number text that depends on the current culture shows up as a changed
 * value. Texts and Floats hold the hard inputs, SavingProject sets up file saving, and ThroughXML
 * does one write-and-parse round trip.
 */
using System.Globalization;
using System.IO;
using Makinom;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using Makinom.XML;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	/// <summary>
	/// Runs in the Engine collection, which turns off parallel runs, because the engine host and
	/// runtime keep static state shared with the GUI tests.
	/// </summary>
	[Collection("Engine")]
	public class DataTests
	{
		/// <summary>
		/// Temporary folder used as the persistent data path; save files such as savegame0.save are
		/// written here.
		/// </summary>
		private readonly string folder;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with a reset engine and
		/// its own empty folder; the "N" format gives the GUID as 32 hex digits with no dashes.
		/// </summary>
		public DataTests()
		{
			EngineHost.Reset();
			this.folder = Path.Combine(Path.GetTempPath(), "makinom-data-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.folder);
			// Set before any Boot, so every save and load in the test uses this folder.
			Application.SetPersistentDataPath(this.folder);
		}

		// a project saving its games to files, without the player's place
		private static ProjectAsset SavingProject()
		{
			ProjectAsset project = Project();
			DataObject save = new DataObject();
			save.Set<string>("saveGameType", "File");
			save.Set<bool>("savePlayerPosition", false);
			// Only the two keys set above go into the stored saveGameMenu data; every other save
			// menu setting keeps its default.
			project.SetData("saveGameMenu", save.GetDataFile("saveGameMenu", false));
			return project;
		}

		// strings holding what XML escapes, normalizes or can't hold, and float extremes
		private static readonly string[] Texts = new string[]
		{
			"<a href=\"x\">&amp; 'it' > \"q\"</a>", "line\nbreak\r\nand\rreturn\ttab", "  spaced  ", "",
			" ", "\n", "Grüße, 日本語, ✓ 🎲", "bell\u0007 nul\u0000 lone\ud800", "]]> <!-- x -->"
		};

		/// <summary>
		/// Compared bit for bit later, so -0f must keep its sign; float.Epsilon and 1e-38f are both
		/// below the smallest normal float, so they test subnormal values.
		/// </summary>
		private static readonly float[] Floats = new float[]
		{
			0.1f, -1234.5678f, float.MaxValue, float.MinValue, float.Epsilon, 1e-38f,
			float.PositiveInfinity, float.NegativeInfinity, -0f
		};

		/// <summary>
		/// The "test" name only labels the root element; any value the writer can't express, or the
		/// parser reads differently, comes back changed.
		/// </summary>
		private static DataObject ThroughXML(DataObject data)
		{
			return new XMLParser(data.GetDataFile("test", false).GetXML(), null).Parse();
		}

		[Fact]
		public void FloatValueReadingAVariableSurvivesXML()
		{
			FloatValue value = new FloatValue();
			value.type = typeof(FloatValue_FloatVariableType).ToString();
			// Creates the settings object for the type name set above; the casts below depend on
			// it being a FloatValue_FloatVariableType.
			value.EditorAutoSetup("settings");
			value.mathType = FloatMathType.Round;
			FloatValue_FloatVariableType source = (FloatValue_FloatVariableType)value.settings;
			source.variable.origin = ListVariableOriginSimple.ObjectID;
			source.variable.key = new StringValue("health");

			FloatValue loaded = new FloatValue();
			loaded.SetData(ThroughXML(value.GetData()));

			Assert.Equal(value.type, loaded.type);
			FloatValue_FloatVariableType loadedSource = Assert.IsType<FloatValue_FloatVariableType>(loaded.settings);
			Assert.Equal(FloatMathType.Round, loaded.mathType);
			Assert.Equal(ListVariableOriginSimple.ObjectID, loadedSource.variable.origin);
			Assert.Equal("health", Assert.IsType<StringValue_ValueType>(loadedSource.variable.key.settings).value);
		}

		[Fact]
		public void FloatValueReadsTheOldIntTypeForm()
		{
			// The older form stores the type as the int 1 instead of a type name; the loaded value
			// must map it to FloatValue_RandomType and read value and value2 into that type's
			// fields.
			DataObject data = new XMLParser("<data><int name=\"type\">1</int><float name=\"value\">2</float>" +
				"<float name=\"value2\">3</float></data>", null).Parse();

			FloatValue value = new FloatValue();
			value.SetData(data);

			Assert.Equal(typeof(FloatValue_RandomType).ToString(), value.type);
			FloatValue_RandomType random = Assert.IsType<FloatValue_RandomType>(value.settings);
			Assert.Equal(2, random.value);
			Assert.Equal(3, random.value2);
		}

		[Fact]
		public void NestedAssetSourceSurvivesXML()
		{
			Texture2D icon = new Texture2D(4, 4);
			// Registered by name before saving; after the round trip, the loaded source must be
			// the very same instance, which Assert.Same checks.
			Resources.Register("Hero", icon);
			SchematicTextureSingle setting = new SchematicTextureSingle();
			((ReferenceAssetSource<Texture>)setting.texture.settings).asset = icon;

			SchematicTextureSingle loaded = new SchematicTextureSingle();
			loaded.SetData(ThroughXML(setting.GetData()));

			Assert.Equal(setting.texture.type, loaded.texture.type);
			Assert.IsType<ReferenceAssetSource<Texture>>(loaded.texture.settings);
			Assert.Same(icon, loaded.texture.source);
		}

		[Fact]
		public void MissingAndMistypedValuesKeepDefaults()
		{
			DataObject data = new XMLParser("<data><string name=\"count\">three</string></data>", null).Parse();
			int count = 7;
			// The stored "count" is a string, not an int, so the Get does nothing, count stays 7,
			// and Contains<int> reports false.
			data.Get<int>("count", ref count);

			Assert.False(data.Contains<int>("count"));
			Assert.False(data.Contains<DataObject>("texture"));
			Assert.Equal(7, count);

			SchematicTextureSingle setting = new SchematicTextureSingle();
			// With no "texture" entry, the setting keeps its default reference source, whose asset
			// stays null.
			setting.SetData(data);
			Assert.IsType<ReferenceAssetSource<Texture>>(setting.texture.settings);
			Assert.Null(setting.texture.source);
		}

		// global variables of every kind come back from a save file as they were saved (written under
		// a comma culture, read under a point culture)
		[Fact]
		public void SavedVariablesComeBackExactly()
		{
			// CurrentCulture belongs to the thread, so it is restored in finally to keep it from
			// leaking into later tests on the same thread.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				Boot(SavingProject());
				Step(1);
				VariableHandler variables = Maki.Game.Variables;
				for(int i = 0; i < Texts.Length; i++)
				{
					variables.Set("text" + i, Texts[i]);
				}
				for(int i = 0; i < Floats.Length; i++)
				{
					variables.Set("float" + i, Floats[i]);
				}
				variables.Set("nan", float.NaN);
				variables.Set("int", int.MinValue);
				variables.Set("bool", true);
				variables.Set("vector", new Vector3(0.5f, -1e10f, 3.25f));
				// The key holds XML markup characters, a tab, a non-ASCII letter and a control
				// character, so it tests key escaping as well as value escaping.
				variables.Set("key <&\"'>\tü\u0001", "odd key");
				Maki.SaveGame.Save(0);
				// Cleared after saving, so every value checked below can only have come from the
				// file.
				variables.Clear();
				CultureInfo.CurrentCulture = new CultureInfo("en-US");

				Maki.SaveGame.Load(0);
				// The load is given 30 frames before the checks.
				Step(30);

				variables = Maki.Game.Variables;
				for(int i = 0; i < Texts.Length; i++)
				{
					Assert.Equal(Texts[i], variables.GetString("text" + i));
				}
				for(int i = 0; i < Floats.Length; i++)
				{
					// Compares raw bits, so -0f against 0f and the subnormal values must match
					// exactly. NaN is checked on its own below, because many bit patterns count as
					// NaN.
					Assert.Equal(System.BitConverter.SingleToInt32Bits(Floats[i]),
						System.BitConverter.SingleToInt32Bits(variables.GetFloat("float" + i)));
				}
				Assert.True(float.IsNaN(variables.GetFloat("nan")));
				Assert.Equal(int.MinValue, variables.GetInt("int"));
				Assert.True(variables.GetBool("bool"));
				Assert.Equal(new Vector3(0.5f, -1e10f, 3.25f), variables.GetVector3("vector"));
				Assert.Equal("odd key", variables.GetString("key <&\"'>\tü\u0001"));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		// a start schematic written under a comma culture and read under a point culture keeps its
		// text and float values
		[Fact]
		public void StartSchematicKeepsTextAndFloats()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				SchematicChangeVariable set = new SchematicChangeVariable();
				set.variable.variable.key = new SchematicString("speed");
				set.variable.type = VariableType.Float;
				set.variable.floatValue = new SchematicFloat(-1234.5678f);
				ChangeVariablesNode change = new ChangeVariablesNode();
				change.change.variable = new SchematicChangeVariable[] { set };
				// The nodes are built while de-DE is current, where -1234.5678f formats as
				// -1234,5678; the boot below runs under en-US.
				MakinomSchematicAsset start = Schematic(change, Log(Texts[0] + Texts[1] + Texts[2] + Texts[6]));
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				Boot(Project(), start);

				Assert.True(RunMachines(10));

				Assert.True(Logged(Texts[0] + Texts[1] + Texts[2] + Texts[6]));
				Assert.Equal(-1234.5678f, Maki.Game.Variables.GetFloat("speed"));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		/// <summary>
		/// Checks that enum arrays keep both their values and their order (Third, then First).
		/// </summary>
		private enum Kind { First, Second, Third }

		// arrays of each kind, empty and null arrays and null values keep their content and length
		[Fact]
		public void ArraysAndNullsSurviveXML()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				DataObject inner = new DataObject();
				inner.Set<string>("text", Texts[0]);
				DataObject nested = new DataObject();
				// The null in the middle must keep its place, so the array comes back with length
				// 3 and index 1 null.
				nested.Set<DataObject>("items", new DataObject[] { inner, null, new DataObject() });
				DataObject data = new DataObject();
				data.Set<int>("ints", new int[] { int.MinValue, 0, int.MaxValue });
				data.Set<float>("floats", Floats);
				data.Set<bool>("bools", new bool[] { true, false, true });
				data.Set<string>("strings", new string[] { Texts[0], null, "", " ", Texts[1], Texts[7] });
				data.Set<Kind>("kinds", new Kind[] { Kind.Third, Kind.First });
				data.Set<DataObject>("nested", new DataObject[] { nested });
				data.Set<int>("noInts", new int[0]);
				data.Set<float>("noFloats", new float[0]);
				data.Set<string>("noStrings", new string[0]);
				data.Set<DataObject>("noData", new DataObject[0]);
				data.Set<bool>("nullBools", (bool[])null);
				data.Set<string>("nullString", (string)null);
				data.Set<DataObject>("nullData", (DataObject)null);

				// Written under de-DE and parsed under en-US.
				string xml = data.GetDataFile("test", false).GetXML();
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				DataObject loaded = new XMLParser(xml, null).Parse();

				int[] ints; float[] floats; bool[] bools; string[] strings; Kind[] kinds; bool[] nullBools;
				Assert.True(loaded.Get<int>("ints", out ints));
				Assert.Equal(new int[] { int.MinValue, 0, int.MaxValue }, ints);
				Assert.True(loaded.Get<float>("floats", out floats));
				// The default float equality treats -0f as equal to 0f, so this check doesn't test
				// the sign of zero; the saved-variables test compares bits.
				Assert.Equal(Floats, floats);
				Assert.True(loaded.Get<bool>("bools", out bools));
				Assert.Equal(new bool[] { true, false, true }, bools);
				Assert.True(loaded.Get<string>("strings", out strings));
				Assert.Equal(new string[] { Texts[0], null, "", " ", Texts[1], Texts[7] }, strings);
				Assert.True(loaded.Get<Kind>("kinds", out kinds));
				Assert.Equal(new Kind[] { Kind.Third, Kind.First }, kinds);
				DataObject[] items = loaded.GetFileArray("nested")[0].GetFileArray("items");
				Assert.Equal(3, items.Length);
				string text = null;
				items[0].Get<string>("text", ref text);
				Assert.Equal(Texts[0], text);
				Assert.Null(items[1]);
				Assert.NotNull(items[2]);
				Assert.Empty(loaded.GetFileArray("noData"));
				Assert.True(loaded.Get<int>("noInts", out ints));
				Assert.Empty(ints);
				Assert.True(loaded.Get<float>("noFloats", out floats));
				Assert.Empty(floats);
				Assert.True(loaded.Get<string>("noStrings", out strings));
				Assert.Empty(strings);
				// A null array still counts as stored: Get reports true and gives back null.
				Assert.True(loaded.Get<bool>("nullBools", out nullBools));
				Assert.Null(nullBools);
				text = "kept";
				// Get reports true and overwrites "kept" with null, while Contains<string> reports
				// false; the test fixes both results.
				Assert.True(loaded.Get<string>("nullString", ref text));
				Assert.Null(text);
				Assert.False(loaded.Contains<string>("nullString"));
				Assert.Null(loaded.GetFile("nullData"));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		// loading a slot without a file changes nothing; a damaged or empty file loads as an empty
		// save game (the damaged one with a warning), without an error
		[Theory]
		[InlineData(null)]
		[InlineData("<data name=\"savegame0\"><data name=\"game\"><data name=\"variables\"><dataArray name=\"stringVars\"><data><string name=\"key\">name</str")]
		[InlineData("")]
		public void BrokenOrMissingSaveLeavesTheGameRunning(string file)
		{
			Boot(SavingProject());
			Step(1);
			Maki.Game.Variables.Set("name", "before");
			if(file != null)
			{
				// savegame0.save is the file that Load(0) reads in this folder.
				File.WriteAllText(Path.Combine(this.folder, "savegame0.save"), file);
			}

			Maki.SaveGame.Load(0);
			Step(30);

			// Warnings are allowed; only exception and error messages fail the test.
			Assert.DoesNotContain(Debug.Messages, message => message.type == LogType.Exception || message.type == LogType.Error);
			// With no file, the old value stays. A damaged or empty file loads as an empty save,
			// so "name" is gone and reads as "".
			Assert.Equal(file == null ? "before" : "", Maki.Game.Variables.GetString("name"));
		}
	}
}
