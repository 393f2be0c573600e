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
