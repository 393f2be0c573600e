using Makinom;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;

namespace Makinom.Tests
{
	[Collection("Engine")]
	public class StartTests
	{
		public StartTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void GameStarterPlaysTheStartSchematic()
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "started";
			TestHost.Boot(null, TestHost.Schematic(log));

			Assert.True(TestHost.RunMachines(60));
			Assert.Contains(Debug.Messages, m => m.text == "started");
		}
	}
}
