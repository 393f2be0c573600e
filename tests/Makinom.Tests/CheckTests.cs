/*
 * Tests that Makinom's check nodes and machine start conditions follow their Needed setting, where
 * All requires every entry to hold and One requires any. Most tests build a schematic with Forks,
 * which chains the steps and sends each check to a log node for pass and one for fail, then boot a
 * project with it. Results collects the logged texts ending in " pass" or " fail" in order, and
 * each test compares them to the expected list. The "Engine" collection keeps xUnit from running
 * these tests in parallel, because they share the engine, the scene and the logged messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// The all-versus-one rules of the checks: each check runs on one valid and one invalid case,
	// once needing all of them (fails) and once needing one (passes).
	[Collection("Engine")]
	public class CheckTests
	{
		public CheckTests()
		{
			// xUnit creates a new instance for each test, so this reset runs before every test.
			EngineHost.Reset();
		}

		// A check that logs '<label> pass' or '<label> fail' and goes on with the following step.
		private class Fork
		{
			public string label;
			/// <summary>
			/// The check's next and nextFail are overwritten by Forks, so values set by the factory
			/// are lost.
			/// </summary>
			public BaseSchematicCheckNode check;
		}

		/// <summary>
		/// Both forks come from the same factory, one with All and one with One. They are returned
		/// as an array so Forks can flatten them into two steps. AllAndOne("name", f) gives forks
		/// logging "name all pass/fail" and "name one pass/fail".
		/// </summary>
		private static object[] AllAndOne(string label, Func<Needed, BaseSchematicCheckNode> check)
		{
			return new object[]
			{
				new Fork { label = label + " all", check = check(Needed.All) },
				new Fork { label = label + " one", check = check(Needed.One) }
			};
		}

		// What the forks of AllAndOne log when one case is valid and one is not.
		private static string[] AllFailOnePasses(params string[] labels)
		{
			// The order matches a sequence of AllAndOne pairs. AllFailOnePasses("a", "b") gives "a
			// all fail", "a one pass", "b all fail", "b one pass".
			return labels.SelectMany(label => new string[] { label + " all fail", label + " one pass" }).ToArray();
		}

		// A schematic of the given steps (nodes, forks or arrays of them) run in order.
		private static MakinomSchematicAsset Forks(params object[] steps)
		{
			// nodes is the flat list whose positions are the indices that next and nextFail refer
			// to. open holds the nodes whose next has not been set yet.
			List<BaseSchematicNode> nodes = new List<BaseSchematicNode>();
			List<BaseSchematicNode> open = new List<BaseSchematicNode>();
			// Only one level is flattened, so arrays from AllAndOne become separate steps. Deeper
			// nesting is not expanded.
			foreach(object step in steps.SelectMany(s => s is object[] array ? array : new object[] { s }))
			{
				// Every open node points to the index this step is about to take, so both log
				// nodes of a preceding fork join at this step.
				open.ForEach(node => node.next = nodes.Count);
				open.Clear();
				if(step is Fork fork)
				{
					// A fork takes three positions: the check at n, its pass log at n+1 and its
					// fail log at n+2. A fork at 0 gets next 1 and nextFail 2, and the following
					// step starts at 3.
					fork.check.next = nodes.Count + 1;
					fork.check.nextFail = nodes.Count + 2;
					nodes.Add(fork.check);
					nodes.Add(Log(fork.label + " pass"));
					nodes.Add(Log(fork.label + " fail"));
					open.Add(nodes[nodes.Count - 2]);
					open.Add(nodes[nodes.Count - 1]);
				}
				else
				{
					// A step that is neither a Fork nor a BaseSchematicNode makes this cast throw
					// InvalidCastException.
					nodes.Add((BaseSchematicNode)step);
					open.Add((BaseSchematicNode)step);
				}
			}
			// The open nodes of the last step get -1 instead of an index past the end of the list.
			open.ForEach(node => node.next = -1);
			// The indices set above are positions in this array, so the order of nodes must not
			// change.
			return Linked(nodes.ToArray());
		}

		private static string[] Results()
		{
			// Any other logged text is ignored unless it ends with one of the two suffixes, such
			// as the date parse error. Machine logs like "variables one pass" do count.
			return Debug.Messages.Select(m => m.text).Where(t => t.EndsWith(" pass") || t.EndsWith(" fail")).ToArray();
		}

		private static GameStatesSettings States()
		{
			GameStatesSettings states = new GameStatesSettings(null);
			// The positions in data are the state IDs the helpers use: day is 0 and rain is 1.
			states.data = new GameState[] { new GameState("day"), new GameState("rain") };
			return states;
		}

		// Day becomes active, rain inactive.
		private static ChangeGameStateNode DayWithoutRain()
		{
			ChangeGameStateNode change = new ChangeGameStateNode();
			GameStateChange rain = new GameStateChange();
			rain.stateID = 1;
			rain.change = ActiveType.Inactive;
			// The first entry keeps GameStateChange's defaults and so targets state 0. The second
			// sets rain.
			change.stateChange = new GameStateChange[] { new GameStateChange(), rain };
			return change;
		}

		// Both states must be active: day is, rain isn't.
		private static GameStateCondition DayAndRain(Needed needed)
		{
			GameStateConditionCheck day = new GameStateConditionCheck();
			GameStateConditionCheck rain = new GameStateConditionCheck();
			// The day check keeps its default state ID 0. After DayWithoutRain, All fails because
			// rain is inactive, and One passes because day is active.
			rain.gameState.stateID = 1;
			GameStateCondition condition = new GameStateCondition();
			condition.needed = needed;
			condition.gameState = new GameStateConditionCheck[] { day, rain };
			return condition;
		}

		// A condition holding one entry of nested conditions on both states.
		private static GameStateCondition Nested(Needed needed)
		{
			GameStateCheck rain = new GameStateCheck();
			rain.stateID = 1;
			GameStateConditionCheck check = new GameStateConditionCheck();
			// The outer condition has a single entry, so its own needed setting cannot change the
			// result. The inner simple condition's needed decides it.
			check.conditionType = GameStateConditionType.Conditions;
			check.condition = new SimpleGameStateCondition();
			check.condition.needed = needed;
			check.condition.gameState = new GameStateCheck[] { new GameStateCheck(), rain };
			GameStateCondition condition = new GameStateCondition();
			condition.gameState = new GameStateConditionCheck[] { check };
			return condition;
		}

		// A condition using the template of the ID (0: day and rain, 1: day or rain).
		private static GameStateCondition Template(int id)
		{
			GameStateConditionCheck check = new GameStateConditionCheck();
			check.conditionType = GameStateConditionType.Template;
			// The IDs index the templates built in GameStateChecksNeedEveryOrOneOfTheirStates: 0
			// needs all and 1 needs one.
			check.templateID = id;
			GameStateCondition condition = new GameStateCondition();
			condition.gameState = new GameStateConditionCheck[] { check };
			return condition;
		}

		[Fact]
		public void GameStateChecksNeedEveryOrOneOfTheirStates()
		{
			GameStateConditionTemplatesSettings templates = new GameStateConditionTemplatesSettings(null);
			templates.data = new GameStateConditionTemplate[] { new GameStateConditionTemplate("day and rain"), new GameStateConditionTemplate("day or rain") };
			templates.data[0].condition = DayAndRain(Needed.All);
			templates.data[1].condition = DayAndRain(Needed.One);
			// DayWithoutRain runs as the first step, so the states are set before any check runs.
			// For the template forks, All maps to template 0 and One to template 1, which gives
			// the same fail and pass pattern as the other two.
			TestHost.Boot(Project(States(), templates), Forks(DayWithoutRain(),
				AllAndOne("states", needed => new CheckGameStateNode { gameState = DayAndRain(needed) }),
				AllAndOne("nested", needed => new CheckGameStateNode { gameState = Nested(needed) }),
				AllAndOne("template", needed => new CheckGameStateNode { gameState = Template(needed == Needed.All ? 0 : 1) })));

			Assert.Equal(AllFailOnePasses("states", "nested", "template"), Results());
		}

		private static CheckVariable IsTrue(string key)
		{
			CheckVariable check = new CheckVariable();
			check.checkVariable.type = VariableType.Bool;
			// The test expects this check to pass for a variable set true and fail for one set
			// false.
			check.checkVariable.variable.key = new StringValue(key);
			return check;
		}

		private static SchematicChangeVariable SetBool(string key, bool value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = VariableType.Bool;
			change.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)change.variable.boolValue.settings).value = value;
			return change;
		}

		// An auto machine logging its name, started once its object is enabled.
		private static AutoMachineComponent Machine(string name)
		{
			GameObject gameObject = new GameObject(name);
			// The object starts inactive so the test can set the machine's conditions before
			// enabling it.
			gameObject.SetActive(false);
			AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = Schematic(Log(name + " pass"));
			machine.startSetting.isStart = true;
			return machine;
		}

		[Fact]
		public void MachineStartsWhenItsVariableOrGameStateConditionsHoldAsNeeded()
		{
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { SetBool("gate open", true), SetBool("gate locked", false) };
			// The schematic sets "gate open" true and "gate locked" false, and makes day active
			// and rain inactive.
			TestHost.Boot(Project(States()), Schematic(change, DayWithoutRain()));

			foreach(Needed needed in new Needed[] { Needed.All, Needed.One })
			{
				string label = needed == Needed.All ? " all" : " one";
				AutoMachineComponent variables = Machine("variables" + label);
				// Variable conditions are set on conditionSetting, while game state conditions are
				// set on startSetting in the lines below.
				variables.conditionSetting.checkVariables = true;
				variables.conditionSetting.variableCondition = new VariableCondition();
				variables.conditionSetting.variableCondition.needed = needed;
				variables.conditionSetting.variableCondition.variable = new CheckVariable[] { IsTrue("gate open"), IsTrue("gate locked") };
				AutoMachineComponent states = Machine("states" + label);
				states.startSetting.checkGameStates = true;
				states.startSetting.gameStates = DayAndRain(needed);
				// Each object is enabled only after all its settings are in place. Variables are
				// enabled before states, and that order shows in the expected log.
				variables.gameObject.SetActive(true);
				states.gameObject.SetActive(true);
			}
			Step(3);

			// Only the One machines log. The All ones fail because "gate locked" is false and rain
			// is inactive.
			Assert.Equal(new string[] { "variables one pass", "states one pass" }, Results());
		}

		// The objects stored in the schematic's local selected data under the key.
		internal static SchematicObjectSelection Stored(string key, string childName = "")
		{
			SchematicObjectSelection selection = new SchematicObjectSelection(SchematicObjectType.SelectedData);
			selection.selectedData = new SchematicSelectedData();
			selection.selectedData.origin = SelectedDataOrigin.Local;
			selection.selectedData.key = new SchematicString(key);
			// An empty childName leaves the stored objects as they are. A name such as "Lid" is
			// used together with the stored objects.
			selection.childName = childName;
			return selection;
		}

		// A child of the machine object (the game starter's object).
		private static SchematicObjectSelection Child(string name)
		{
			SchematicObjectSelection selection = new SchematicObjectSelection();
			selection.childName = name;
			return selection;
		}

		// Stores the objects found by tag or name under the key.
		internal static SearchObjectsNode Search(FindObjectType type, string name, string key)
		{
			SearchObjectsNode search = new SearchObjectsNode();
			search.findObject.type = type;
			// multiple makes the search store every match, so the tag search stores both crates.
			search.findObject.multiple = true;
			search.findObject.name = new SchematicString(name);
			// The search reuses the selected data from Stored, so a later Stored(key) reads the
			// same local key.
			search.dataChange.selectedData = Stored(key).selectedData;
			return search;
		}

		// Two crates tagged Crate: A (layer 8, with a door machine) and B (10 to the right, with a lid).
		private static void Crates()
		{
			GameObject a = new GameObject("Crate A");
			a.tag = "Crate";
			a.layer = 8;
			TaggedMachineComponent door = a.AddComponent<TaggedMachineComponent>();
			door.startSetting.startTag = new string[] { "door" };
			GameObject b = new GameObject("Crate B");
			b.tag = "Crate";
			b.transform.position = new Vector3(10, 0, 0);
			// Crate A stays at the origin on layer 8. Crate B keeps the default layer and is the
			// only crate with a child, so each object check below holds for one crate only.
			new GameObject("Lid").transform.SetParent(b.transform);
		}

		[Fact]
		public void ObjectChecksNeedAllOrOneOfTheObjects()
		{
			Crates();
			CallHUDNode users = new CallHUDNode();
			// Set with crate A makes it the HUD user, so the hud user check holds for A and not
			// for B.
			users.changeType = ListChangeType.Set;
			users.usedObject = Stored("a");
			ActivateObjectNode deactivate = new ActivateObjectNode();
			// Both nodes act on crate B only and run after the checks placed before them. B
			// therefore fails "active" and then "exists".
			deactivate.usedObject = Stored("b");
			DestroyObjectNode destroy = new DestroyObjectNode();
			destroy.usedObject = Stored("b");
			// The tag search stores both crates under "crates", and the name searches store each
			// crate under "a" and "b". "no door" reads "none", a key nothing stores. Unity
			// destroys objects at the end of the frame, so Wait(0.02f) lets B be gone before the
			// exists check.
			TestHost.Boot(Project(), Forks(Search(FindObjectType.Tag, "Crate", "crates"),
				Search(FindObjectType.Name, "Crate A", "a"), Search(FindObjectType.Name, "Crate B", "b"), users,
				AllAndOne("is object", needed => new IsObjectNode { usedObject = Stored("crates"), usedObject2 = Stored("crates", "Lid"), needed = needed }),
				AllAndOne("name", needed => new CheckObjectNameNode { value = new SchematicString("Crate A"), usedObject = Stored("crates"), needed = needed }),
				AllAndOne("layer", needed => new CheckObjectLayerNode { layer = new SchematicFloat(8), usedObject = Stored("crates"), needed = needed }),
				AllAndOne("child", needed => new CheckObjectHierarchyNode { checkType = HierarchyCheckType.Child, usedObject = Stored("crates"), needed = needed }),
				AllAndOne("hud user", needed => new IsHUDUserNode { usedObject = Stored("crates"), needed = needed }),
				AllAndOne("door", needed => new HasTaggedMachineNode { tag = new string[] { "door" }, usedObject = Stored("crates"), neededObject = needed }),
				new Fork { label = "no door", check = new HasTaggedMachineNode { tag = new string[] { "door" }, usedObject = Stored("none"), neededObject = Needed.All } },
				deactivate,
				AllAndOne("active", needed => new IsObjectActiveNode { usedObject = Stored("crates"), needed = needed }),
				destroy, Wait(0.02f),
				AllAndOne("exists", needed => new ObjectExistsNode { usedObject = Stored("crates"), needed = needed })));
			Step(3);

			// no objects at all have no tagged machine either
			Assert.Equal(AllFailOnePasses("is object", "name", "layer", "child", "hud user", "door").Append("no door fail")
				.Concat(AllFailOnePasses("active", "exists")), Results());
		}

		[Fact]
		public void PlaceChecksNeedAllOrOneOfTheObjects()
		{
			Crates();
			// The schematic starts with Wait(0) because Zone and Target are created only after
			// Boot returns, and the checks look them up as children of the starter.
			GameStarter starter = TestHost.Boot(Project(), Forks(Wait(0), Search(FindObjectType.Tag, "Crate", "crates"),
				AllAndOne("bounds", needed => new InColliderBoundsNode { usedObject = Child("Zone"), useObject = true, checkObject = Stored("crates"), needed = needed }),
				AllAndOne("front", needed => new CheckOrientationNode { usedObject = Stored("crates"), usedObject2 = Child("Target"), needed = needed }),
				AllAndOne("angle", needed => new CheckAngleNode { usedObject = Stored("crates"), usedObject2 = Child("Target"), useAbs = true, check = Less(10), needed = needed }),
				AllAndOne("distance", needed => new CheckDistanceNode { usedObject = Stored("crates"), usedObject2 = Child("Target"), check = Less(6), needed = needed })));
			// a zone around crate A and a target 5 ahead of it
			GameObject zone = new GameObject("Zone");
			zone.AddComponent<BoxCollider>();
			// SetParent keeps the world position by default, so the zone's default box collider
			// stays around the origin. It holds crate A and not crate B at x 10.
			zone.transform.SetParent(starter.transform);
			GameObject target = new GameObject("Target");
			target.transform.SetParent(starter.transform);
			// Crate A is 5 from the target, which is less than 6. Crate B is about 11.2 away (the
			// square root of 10² + 5²), so only A passes the distance check.
			target.transform.position = new Vector3(0, 0, 5);
			Step(3);

			Assert.Equal(AllFailOnePasses("bounds", "front", "angle", "distance"), Results());
		}

		private static MachineStartObjectCheck StartCheck(FindObjectTypeSimple type, string name)
		{
			MachineStartObjectCheck check = new MachineStartObjectCheck();
			check.type = type;
			check.name = name;
			return check;
		}

		[Fact]
		public void TriggerMachineStartsForAnObjectPassingEveryOrOneOfItsChecks()
		{
			TestHost.Boot(null);
			foreach(Needed needed in new Needed[] { Needed.All, Needed.One })
			{
				GameObject door = new GameObject("Door");
				// Both doors stand at the origin with trigger colliders. One machine needs all
				// start checks and the other needs one.
				door.AddComponent<BoxCollider>().isTrigger = true;
				TriggerMachineComponent machine = door.AddComponent<TriggerMachineComponent>();
				machine.assetSetting.schematicAsset = Schematic(Log(needed == Needed.All ? "door all pass" : "door one pass"));
				machine.startSetting.isTriggerEnter = true;
				machine.startSetting.startByOther = true;
				machine.startSetting.needed = needed;
				// the hero's tag is Hero, its name isn't Boss
				machine.startSetting.startObjectCheck = new MachineStartObjectCheck[] { StartCheck(FindObjectTypeSimple.Tag, "Hero"), StartCheck(FindObjectTypeSimple.Name, "Boss") };
			}
			GameObject hero = new GameObject("Hero");
			hero.tag = "Hero";
			hero.transform.position = new Vector3(-3, 0, 0);
			hero.AddComponent<BoxCollider>();
			// Unity sends trigger events only when a Rigidbody takes part. With gravity off and
			// velocity 10 along x, the hero moves from x -3 through the doors within the stepped
			// frames.
			Rigidbody body = hero.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(10, 0, 0);
			Step(30);

			// The hero's tag passes and the name check fails, so only the door needing one starts.
			Assert.Equal(new string[] { "door one pass" }, Results());
		}

		private static CheckGameObjectName NameCheck(FindObjectTypeSimple type, string name)
		{
			CheckGameObjectName check = new CheckGameObjectName();
			check.type = type;
			check.name = new SchematicString(name);
			return check;
		}

		// Stores the 2D colliders' objects around the point that pass the filter (named Crate A,
		// tagged Crate) under the global key.
		private static CheckShapeNode Shape(Vector3 point, Needed needed, string key)
		{
			CheckShapeNode shape = new CheckShapeNode();
			shape.shapeType = ShapeCheckType.Circle2D;
			shape.circleOrigin = new SchematicVector3(point);
			// A radius of 2 around the origin covers crate A at 0 and crate B at 1. A circle at x
			// 20 covers neither.
			shape.circleRadius = new SchematicFloat(2);
			// all collects every overlap and not just one. The filter then keeps those passing its
			// name and tag checks as needed.
			shape.all = true;
			shape.useFilter = true;
			shape.filter = new GameObjectFilter();
			shape.filter.needed = needed;
			shape.filter.objectCheck = new CheckGameObjectName[] { NameCheck(FindObjectTypeSimple.Name, "Crate A"), NameCheck(FindObjectTypeSimple.Tag, "Crate") };
			shape.useObjectChange = UsedObjectChange.SelectedData;
			shape.dataChange = new SchematicSelectedDataChange();
			shape.dataChange.selectedData.key = new SchematicString(key);
			// Set replaces what the key held with the filtered objects, and the assertions read
			// them back from the game's selected data.
			shape.dataChange.changeType = ListChangeType.Set;
			return shape;
		}

		[Fact]
		public void ShapeCheckUsesTheOverlapsItsFilterAllowsAndFailsWhereNoneIs()
		{
			GameObject a = new GameObject("Crate A");
			a.tag = "Crate";
			a.AddComponent<BoxCollider2D>();
			GameObject b = new GameObject("Crate B");
			b.tag = "Crate";
			b.transform.position = new Vector3(1, 0, 0);
			b.AddComponent<BoxCollider2D>();
			TestHost.Boot(Project(), Forks(new Fork { label = "all", check = Shape(Vector3.zero, Needed.All, "shape all") },
				new Fork { label = "one", check = Shape(Vector3.zero, Needed.One, "shape one") },
				new Fork { label = "nothing", check = Shape(new Vector3(20, 0, 0), Needed.One, "shape none") }));

			// No overlap means the "nothing" fork takes its fail branch even with One needed.
			Assert.Equal(new string[] { "all pass", "one pass", "nothing fail" }, Results());
			Assert.Equal(new GameObject[] { a }, Maki.Game.SelectedData.GetGameObjects("shape all"));
			// With All, only crate A is both named Crate A and tagged Crate. With One, both crates
			// pass through their tag.
			Assert.Equal(new GameObject[] { a, b }, Maki.Game.SelectedData.GetGameObjects("shape one"));
		}

		private static CheckDateAndTimeNode Date(string value, DateTimeCheck type, string checkValue, string checkValue2)
		{
			CheckDateAndTimeNode date = new CheckDateAndTimeNode();
			date.value = new SchematicString(value);
			date.check = type;
			date.checkValue = new SchematicString(checkValue);
			date.checkValue2 = new SchematicString(checkValue2);
			return date;
		}

		[Fact]
		public void DateCheckComparesWithinItsRangeAndFailsOnAnUnreadableDate()
		{
			// The value equals the range's upper bound, so the inclusive range passes and the
			// exclusive one fails. "soon" cannot be parsed, so that check fails.
			TestHost.Boot(Project(), Forks(
				new Fork { label = "inclusive", check = Date("2026-12-31 00:00:00", DateTimeCheck.RangeInclusive, "2026-12-01 00:00:00", "2026-12-31 00:00:00") },
				new Fork { label = "exclusive", check = Date("2026-12-31 00:00:00", DateTimeCheck.RangeExclusive, "2026-12-01 00:00:00", "2026-12-31 00:00:00") },
				new Fork { label = "unreadable", check = Date("soon", DateTimeCheck.NotEqual, "2026-12-01 00:00:00", "") }));

			Assert.Equal(new string[] { "inclusive pass", "exclusive fail", "unreadable fail" }, Results());
			// Results leaves this error out because it ends in neither " pass" nor " fail", so it
			// is checked separately.
			Assert.True(Logged("Error while trying to parse a date/time value."));
		}

		private static SchematicValueCheck Less(float value)
		{
			SchematicValueCheck check = new SchematicValueCheck(value);
			// IsLess makes the check hold when the compared value is below the given one, such as
			// the distance below 6 or the absolute angle below 10.
			check.type = ValueCheckType.IsLess;
			return check;
		}
	}
}
