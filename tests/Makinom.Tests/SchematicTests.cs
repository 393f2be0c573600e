using System.Collections.Generic;
using Makinom;
using Makinom.Formulas;
using SelectVariableHandlersNode = Makinom.Formulas.Nodes.SelectVariableHandlersNode;
using BaseFormulaNode = Makinom.Formulas.Nodes.BaseFormulaNode;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// The schematic engine (node order, waits, check branches, the node limit per tick) and
	// formulas calculated through a FloatValue.
	[Collection("Engine")]
	public class SchematicTests
	{
		public SchematicTests()
		{
			EngineHost.Reset();
		}

		// The schematic's data as an asset, the nodes keeping their own links.
		private static MakinomSchematicAsset Asset(Schematic schematic)
		{
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		// Each logged text with the frame it was logged in.
		private static List<string> Logged()
		{
			List<string> list = new List<string>();
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.type == LogType.Log)
				{
					list.Add(message.text + "@" + message.frame);
				}
			}
			return list;
		}

		[Fact]
		public void NodesRunInOrderAndWaitNodesHoldTheRestForTheirTime()
		{
			string wait = "<string name=\"_type\">Makinom.Schematics.Nodes.WaitNode</string><data name=\"time\">" +
				"<string name=\"type\">Makinom.Schematics.SchematicFloat_ValueType</string><data name=\"settings\"><float name=\"value\">{0}</float></data></data>";
			string log = "<string name=\"_type\">Makinom.Schematics.Nodes.UnityConsoleNode</string><string name=\"text\">{0}</string>";
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(new DataFile("schematic", "<data name=\"schematic\"><dataArray name=\"node\">" +
				"<data><int name=\"next\">1</int>" + string.Format(log, "a") + "</data>" +
				"<data><int name=\"next\">2</int>" + string.Format(wait, "0.5") + "</data>" +
				"<data><int name=\"next\">3</int>" + string.Format(log, "b") + "</data>" +
				"<data><int name=\"next\">4</int>" + string.Format(wait, "0.25") + "</data>" +
				"<data><int name=\"next\">-1</int>" + string.Format(log, "c") + "</data>" +
				"</dataArray></data>"));

			TestHost.Boot(null, asset);
			for(int i = 0; i < 4; i++)
			{
				EngineHost.Step(0.25f);
			}

			Assert.Equal(new string[] { "a@0", "b@2", "c@3" }, Logged());
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		[Fact]
		public void CheckVariablesNodeTakesFailedThenSuccess()
		{
			// 0: is 'open' true? Success: 3, Failed: 1; 1: log; 2: set 'open' true, back to 0; 3: log
			CheckVariablesNode check = new CheckVariablesNode();
			SchematicCheckVariable condition = new SchematicCheckVariable();
			condition.checkVariable.type = VariableType.Bool;
			condition.checkVariable.variable.key = new SchematicString("open");
			check.condition.variable = new SchematicCheckVariable[] { condition };
			check.next = 3;
			check.nextFail = 1;

			ChangeVariablesNode change = new ChangeVariablesNode();
			SchematicChangeVariable open = new SchematicChangeVariable();
			open.variable.type = VariableType.Bool;
			open.variable.variable.key = new SchematicString("open");
			open.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)open.variable.boolValue.settings).value = true;
			change.change.variable = new SchematicChangeVariable[] { open };
			change.next = 0;

			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { check, Log("closed", 2), change, Log("open", -1) };
			TestHost.Boot(null, Asset(schematic));

			Assert.Equal(new string[] { "closed@0", "open@0" }, Logged());
			Assert.True(Maki.Game.Variables.GetBool("open"));
		}

		[Fact]
		public void NodeLimitSpreadsALongChainOverTicks()
		{
			Schematic schematic = new Schematic();
			schematic.limitNodes = true;
			schematic.maxNodes = 3;
			schematic.node = new BaseSchematicNode[7];
			for(int i = 0; i < 7; i++)
			{
				schematic.node[i] = Log("n" + i, i + 1 < 7 ? i + 1 : -1);
			}

			TestHost.Boot(null, Asset(schematic));
			TestHost.Step(3);

			Assert.Equal(new string[] { "n0@0", "n1@0", "n2@0", "n3@1", "n4@1", "n5@1", "n6@2" }, Logged());
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		[Fact]
		public void FloatValueCalculatesAFormulaFromItsInitialValue()
		{
			// the first commit's only formula node changes selected data, not the result
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			select.dataChange.selectedData.key = new FormulaString("picked");
			Formula picking = new Formula("Picking");
			picking.node = new BaseFormulaNode[] { select };
			SelectVariableHandlersNode clear = new SelectVariableHandlersNode();
			clear.dataChange.changeType = ListChangeType.Clear;
			clear.next = 0;
			Formula loop = new Formula("Loop");
			loop.node = new BaseFormulaNode[] { clear };
			FormulasSettings formulas = new FormulasSettings(null);
			formulas.data = new Formula[] { new Formula("Default"), picking, loop };
			TestHost.Boot(TestHost.Project(formulas));

			FloatValue value = new FloatValue();
			value.type = typeof(FloatValue_FormulaType).ToString();
			value.EditorAutoSetup("settings");
			FloatValue_FormulaType formula = (FloatValue_FormulaType)value.settings;
			formula.formulaID = 1;
			formula.initialValue = 5;
			GameObject user = new GameObject("User");
			DataCall call = new DataCall(user, user);

			Assert.Equal(5, value.GetValue(call));
			Assert.Same(Maki.Game.Variables, Maki.Game.SelectedData.GetVariableHandler("picked", ComponentScope.Single));

			// a formula whose nodes loop endlessly stops with a warning and keeps its result
			formula.formulaID = 2;
			Assert.Equal(5, value.GetValue(call));
			Assert.Contains(Debug.Messages, m => m.type == LogType.Warning && m.text.Contains("Loop"));
		}
	}
}
