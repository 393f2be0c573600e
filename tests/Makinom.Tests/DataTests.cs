using Makinom;
using Makinom.Schematics;
using Makinom.XML;
using UnityEngine;
using Xunit;

namespace Makinom.Tests
{
	[Collection("Engine")]
	public class DataTests
	{
		public DataTests()
		{
			EngineHost.Reset();
		}

		private static DataObject ThroughXML(DataObject data)
		{
			return new XMLParser(data.GetDataFile("test", false).GetXML(), null).Parse();
		}

		[Fact]
		public void FloatValueReadingAVariableSurvivesXML()
		{
			FloatValue value = new FloatValue();
			value.type = typeof(FloatValue_FloatVariableType).ToString();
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
			data.Get<int>("count", ref count);

			Assert.False(data.Contains<int>("count"));
			Assert.False(data.Contains<DataObject>("texture"));
			Assert.Equal(7, count);

			SchematicTextureSingle setting = new SchematicTextureSingle();
			setting.SetData(data);
			Assert.IsType<ReferenceAssetSource<Texture>>(setting.texture.settings);
			Assert.Null(setting.texture.source);
		}
	}
}
