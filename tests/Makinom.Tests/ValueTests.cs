/*
 * Tests that each value type gives the value its settings describe. Each test boots a start
 * schematic whose change variables node writes every result into a global variable, then reads the
 * variable handler. The constructor resets the engine and places the main camera at (0, 3, 4) with
 * scale 2; the camera and target selections resolve to it, and the machine object "Game Starter",
 * five units from the camera, is the other end of distances. Sources() puts the variables that the
 * reading types need ahead of the changes under test, and the tests rely on changes applying in
 * array order. The template tests run the same kinds of values inside a variable change template,
 * with the camera as target.
 */
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// The value types of the float, Vector3, string and bool values, each stored into a global
	// variable by a change variables node of the start schematic (the DataCall families through a
	// variable change template the node uses).
	[Collection("Engine")]
	public class ValueTests
	{
		/// <summary>
		/// Kept so a test can add components to the camera after construction, such as the radius
		/// in the float test.
		/// </summary>
		private readonly GameObject camera;

		public ValueTests()
		{
			// xUnit makes a new instance per test, so the engine state is reset before each one.
			EngineHost.Reset();
			// the scene's main camera at (0, 3, 4), scale 2, with local object variables
			this.camera = new GameObject("Main Camera");
			// The tag is what the tag tests expect to read back ("MainCamera"), and together with
			// the Camera component it makes this object Unity's main camera.
			this.camera.tag = "MainCamera";
			this.camera.AddComponent<Camera>();
			// At (0, 3, 4) the camera is sqrt(0 + 9 + 16) = 5 from the origin, and its Y and Z are
			// the 3 and 4 the position tests read.
			this.camera.transform.position = new Vector3(0, 3, 4);
			this.camera.transform.localScale = new Vector3(2, 2, 2);
			// Gives the camera its own variable store, which the Object-origin changes write and
			// the object readers read.
			this.camera.AddComponent<ObjectVariablesComponent>().localVariables = true;
		}

		private static SchematicChangeVariable Change(ListVariableOrigin origin, string key, VariableType type)
		{
			// Every change gets the camera as fromObject and "chest" as object ID whatever its
			// origin; the tests rely on Object-origin changes using the camera and ObjectID-origin
			// ones using "chest".
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.origin = origin;
			change.variable.variable.key = new SchematicString(key);
			change.variable.variable.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			change.variable.variable.objectID = "chest";
			change.variable.type = type;
			return change;
		}

		private static SchematicChangeVariable FloatTo(string key, SchematicFloat_BaseType settings, FloatMathType math = FloatMathType.None)
		{
			// Float changes always write global variables.
			SchematicChangeVariable change = Change(ListVariableOrigin.Global, key, VariableType.Float);
			// The value is built for the settings' type, then its settings are replaced by the
			// configured instance. math defaults to None; with Sum, 5 becomes 15 (1 + 2 + 3 + 4 +
			// 5) in the float test.
			change.variable.floatValue = new SchematicFloat(settings.GetType());
			change.variable.floatValue.settings = settings;
			change.variable.floatValue.mathType = math;
			return change;
		}

		private static SchematicChangeVariable VectorTo(ListVariableOrigin origin, string key, SchematicVector3_BaseType settings)
		{
			SchematicChangeVariable change = Change(origin, key, VariableType.Vector3);
			change.variable.vector3Value = new SchematicVector3(settings.GetType());
			change.variable.vector3Value.settings = settings;
			return change;
		}

		private static SchematicChangeVariable TextTo(ListVariableOrigin origin, string key, SchematicString_BaseType settings)
		{
			SchematicChangeVariable change = Change(origin, key, VariableType.String);
			change.variable.stringValue = new SchematicString();
			// The type string is the settings' full runtime type name, set by hand together with
			// the settings object.
			change.variable.stringValue.type = settings.GetType().ToString();
			change.variable.stringValue.settings = settings;
			return change;
		}

		private static SchematicChangeVariable BoolTo(ListVariableOrigin origin, string key, SchematicBool_BaseType settings)
		{
			SchematicChangeVariable change = Change(origin, key, VariableType.Bool);
			change.variable.boolValue = new SchematicBool();
			// As with strings, the type string and the settings are set as a pair from the same
			// instance.
			change.variable.boolValue.type = settings.GetType().ToString();
			change.variable.boolValue.settings = settings;
			return change;
		}

		private static SchematicVariableGet Get(ListVariableOrigin origin, string key)
		{
			// Only origin and key are set; callers add fromObject where they need the camera.
			SchematicVariableGet variable = new SchematicVariableGet();
			variable.origin = origin;
			variable.key = new SchematicString(key);
			return variable;
		}

		// Boots with a start schematic of one change variables node.
		private static void Run(params SchematicChangeVariable[] changes)
		{
			// Uses a project with no extra settings.
			Run(TestHost.Project(), changes);
		}

		private static void Run(ProjectAsset project, params SchematicChangeVariable[] changes)
		{
			// No nodes run before the change node.
			Run(project, new BaseSchematicNode[0], changes);
		}

		// Boots with a start schematic of the given nodes followed by a change variables node.
		private static void Run(ProjectAsset project, BaseSchematicNode[] before, params SchematicChangeVariable[] changes)
		{
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = changes;
			// The given nodes come first in the schematic and the change node last, so grids,
			// selections, waits and time scales are in place before any value is read.
			TestHost.Boot(project, TestHost.Schematic(Join(before, node)), true);
		}

		// The variables the value types read: global int 'count' 7, global Vector3 'pos' (1, 2, 3),
		// local float 'lf' 4.5, global string list 'names' a, b.
		private static SchematicChangeVariable[] Sources()
		{
			// The int variable 'count' is filled from a float value of 7.
			SchematicChangeVariable count = Change(ListVariableOrigin.Global, "count", VariableType.Int);
			count.variable.floatValue = new SchematicFloat(7);
			SchematicChangeVariable local = Change(ListVariableOrigin.Local, "lf", VariableType.Float);
			local.variable.floatValue = new SchematicFloat(4.5f);
			// 'names' gets two pushes onto the global list, a at index 0 and b at index 1, so its
			// count is 2 and index 1 reads b.
			return new SchematicChangeVariable[]
			{
				count, local,
				VectorTo(ListVariableOrigin.Global, "pos", new SchematicVector3_ValueType(new Vector3(1, 2, 3))),
				TextTo(ListVariableOrigin.GlobalList, "names", new SchematicString_ValueType("a")),
				TextTo(ListVariableOrigin.GlobalList, "names", new SchematicString_ValueType("b")),
			};
		}

		private static T[] Join<T>(T[] first, params T[] second)
		{
			// Copies first and then second into one new array; an empty first gives a copy of
			// second.
			T[] all = new T[first.Length + second.Length];
			first.CopyTo(all, 0);
			second.CopyTo(all, first.Length);
			return all;
		}

		[Fact]
		public void SchematicFloatTypesGiveTheValuesTheyName()
		{
			PlayerPrefs.SetFloat("volume", 1.25f);
			Input.SetAxis("Horizontal", 0.5f);
			// With both bounds 3 the random value can only be 3, so it is checked exactly.
			SchematicFloat_RandomType random = new SchematicFloat_RandomType();
			random.value = 3;
			random.value2 = 3;
			SchematicFloat_IntVariableType intVariable = new SchematicFloat_IntVariableType();
			intVariable.variable = Get(ListVariableOrigin.Global, "count");
			SchematicFloat_FloatVariableType floatVariable = new SchematicFloat_FloatVariableType();
			floatVariable.variable = Get(ListVariableOrigin.Local, "lf");
			// 'speed' 6.5 is written into the camera's variables, ahead of f.object in the change
			// list, so f.object can read it back.
			SchematicChangeVariable speed = Change(ListVariableOrigin.Object, "speed", VariableType.Float);
			speed.variable.floatValue = new SchematicFloat(6.5f);
			SchematicFloat_FloatVariableType objectVariable = new SchematicFloat_FloatVariableType();
			objectVariable.variable = Get(ListVariableOrigin.Object, "speed");
			objectVariable.variable.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicFloat_Vector3VariableType axis = new SchematicFloat_Vector3VariableType();
			axis.variable = Get(ListVariableOrigin.Global, "pos");
			// The Y axis of 'pos' (1, 2, 3) is 2.
			axis.axisType = AxisType.Y;
			SchematicFloat_Vector3VariableMagnitudeType magnitude = new SchematicFloat_Vector3VariableMagnitudeType();
			magnitude.variable = Get(ListVariableOrigin.Global, "pos");
			// Square magnitude of (1, 2, 3): 1 + 4 + 9 = 14.
			magnitude.isSquareMagnitude = true;
			SchematicFloat_StringListCountType count = new SchematicFloat_StringListCountType();
			count.listCount.origin = VariableOrigin.Global;
			count.listCount.key = new SchematicString("names");
			SchematicFloat_GameObjectType position = new SchematicFloat_GameObjectType();
			position.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			// The Z of the camera's position (0, 3, 4) is 4.
			position.axisType = AxisType.Z;
			SchematicFloat_DistanceType distance = new SchematicFloat_DistanceType();
			distance.distanceTo = new SchematicObjectSelection(SchematicObjectType.Camera);
			// The distance from the machine object to the camera is 5 when the camera's radius is
			// ignored.
			distance.ignoreRadius = true;
			// the camera's radius 1.5 counts against the distance unless it's ignored
			this.camera.AddComponent<RadiusComponent>().radius = new FloatValue(1.5f);
			// With no object set, the radius type is given the camera and reads its radius 1.5.
			SchematicFloat_RadiusType radius = new SchematicFloat_RadiusType();
			radius.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			// The same distance without ignoring the radius gives 5 - 1.5 = 3.5.
			SchematicFloat_DistanceType edges = new SchematicFloat_DistanceType();
			edges.distanceTo = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicFloat_Vector3DistanceType vectorDistance = new SchematicFloat_Vector3DistanceType();
			vectorDistance.from = new SchematicVector3(new Vector3(1, 9, 3));
			vectorDistance.to = new SchematicVector3(new Vector3(4, 0, 7));
			// From (1, 9, 3) to (4, 0, 7) with Y ignored: dx 3 and dz 4 give sqrt(9 + 16) = 5.
			vectorDistance.ignoreDistance.y = true;
			SchematicFloat_PlayerPrefsType prefs = new SchematicFloat_PlayerPrefsType();
			prefs.playerPrefsKey = "volume";
			SchematicFloat_LayerMaskType layers = new SchematicFloat_LayerMaskType();
			// The layer mask 5 is returned as the float 5.
			layers.layerMask = 5;
			SchematicFloat_UnityInputAxisType input = new SchematicFloat_UnityInputAxisType();
			input.unityInputName = new SchematicString("Horizontal");
			// The raw axis reads the 0.5 set on "Horizontal".
			input.unityRawAxis = true;
			// the project's default formula (no nodes) gives its initial value
			SchematicFloat_FormulaType formula = new SchematicFloat_FormulaType();
			formula.initialValue = 8;

			// The sources come first, so every reader below finds its variable; speed sits just
			// before f.object, which reads it.
			Run(Join(Sources(),
				FloatTo("f.value", new SchematicFloat_ValueType(2.5f)),
				FloatTo("f.random", random),
				FloatTo("f.int", intVariable),
				FloatTo("f.float", floatVariable),
				speed,
				FloatTo("f.object", objectVariable),
				FloatTo("f.axis", axis),
				FloatTo("f.magnitude", magnitude),
				FloatTo("f.count", count),
				FloatTo("f.position", position),
				FloatTo("f.distance", distance),
				FloatTo("f.radius", radius),
				FloatTo("f.edges", edges),
				FloatTo("f.vectorDistance", vectorDistance),
				FloatTo("f.prefs", prefs),
				FloatTo("f.layers", layers),
				FloatTo("f.input", input),
				FloatTo("f.formula", formula),
				FloatTo("f.sum", new SchematicFloat_ValueType(5), FloatMathType.Sum)));

			// Results from roots and distances are compared to 4 decimal places; the others must
			// match exactly.
			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(2.5f, variables.GetFloat("f.value"));
			Assert.Equal(3, variables.GetFloat("f.random"));
			Assert.Equal(7, variables.GetFloat("f.int"));
			Assert.Equal(4.5f, variables.GetFloat("f.float"));
			Assert.Equal(6.5f, variables.GetFloat("f.object"));
			Assert.Equal(2, variables.GetFloat("f.axis"));
			Assert.Equal(14, variables.GetFloat("f.magnitude"), 4);
			Assert.Equal(2, variables.GetFloat("f.count"));
			Assert.Equal(4, variables.GetFloat("f.position"));
			Assert.Equal(5, variables.GetFloat("f.distance"), 4);
			Assert.Equal(1.5f, variables.GetFloat("f.radius"));
			Assert.Equal(3.5f, variables.GetFloat("f.edges"), 4);
			Assert.Equal(5, variables.GetFloat("f.vectorDistance"), 4);
			Assert.Equal(1.25f, variables.GetFloat("f.prefs"));
			Assert.Equal(5, variables.GetFloat("f.layers"));
			Assert.Equal(0.5f, variables.GetFloat("f.input"));
			Assert.Equal(8, variables.GetFloat("f.formula"));
			Assert.Equal(15, variables.GetFloat("f.sum"));
		}

		[Fact]
		public void SchematicFloatTimeTypesFollowTheirClocks()
		{
			SchematicFloat_GameTimeType gameTime = new SchematicFloat_GameTimeType();
			// Game time counts from the game's start, so the expected value is the 0.25 s wait
			// plus this offset of 100.
			gameTime.offset = 100;
			SchematicFloat_TimeType time = new SchematicFloat_TimeType();
			SchematicFloat_DeltaTimeType unityDelta = new SchematicFloat_DeltaTimeType();
			// Unity's delta time, expected to equal one FRAME.
			unityDelta.timeOrigin = SchematicTimeOriginType.Unity;
			SchematicFloat_TimeScaleType scale = new SchematicFloat_TimeScaleType();
			scale.timeOrigin = SchematicTimeOriginType.Makinom;
			SchematicFloat_DateAndTimeType date = new SchematicFloat_DateAndTimeType();
			date.isUTC = true;
			SchematicFloat_TimeOfDayType day = new SchematicFloat_TimeOfDayType();
			day.isUTC = true;
			// half sets the Makinom time scale to 0.5 and twice sets the schematic's own scale to
			// 2; schematicScale, left at its default origin, is expected to read 2.
			ChangeTimeScaleNode half = new ChangeTimeScaleNode();
			half.origin = SchematicTimeOriginType.Makinom;
			half.scaleValue = new SchematicFloat(0.5f);
			ChangeTimeScaleNode twice = new ChangeTimeScaleNode();
			twice.origin = SchematicTimeOriginType.Schematic;
			twice.scaleValue = new SchematicFloat(2);
			SchematicFloat_TimeScaleType schematicScale = new SchematicFloat_TimeScaleType();
			// the clock runs half a second before the game starts, then the schematic waits a quarter
			Step(30);

			// The wait, half and twice run before the change node. Step(40) afterwards lets the
			// 0.25 s wait end, so the clocks are read 0.25 s after the start.
			Run(TestHost.Project(), new BaseSchematicNode[] { Wait(0.25f), half, twice },
				FloatTo("t.schematicScale", schematicScale),
				FloatTo("t.game", gameTime),
				FloatTo("t.time", time),
				FloatTo("t.delta", unityDelta),
				FloatTo("t.scale", scale),
				FloatTo("t.date", date),
				FloatTo("t.day", day));
			Step(40);

			VariableHandler variables = Maki.Game.Variables;
			// Game time is 0.25 s after the start plus 100, and Unity time also counts the half
			// second before the start, giving 0.75; the ranges accept the reading one FRAME early
			// to three late.
			Assert.InRange(variables.GetFloat("t.game"), 100.25f - FRAME, 100.25f + 3 * FRAME);
			Assert.InRange(variables.GetFloat("t.time"), 0.75f - FRAME, 0.75f + 3 * FRAME);
			Assert.Equal(FRAME, variables.GetFloat("t.delta"), 4);
			Assert.Equal(0.5f, variables.GetFloat("t.scale"));
			Assert.Equal(2, variables.GetFloat("t.schematicScale"));
			// The date is compared as Unix seconds within 300 s of now, and the time of day within
			// 5 s.
			Assert.InRange(variables.GetFloat("t.date"), System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 300, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 300);
			Assert.InRange(variables.GetFloat("t.day"), (float)System.DateTime.UtcNow.TimeOfDay.TotalSeconds - 5, (float)System.DateTime.UtcNow.TimeOfDay.TotalSeconds + 5);
		}

		[Fact]
		public void SchematicVector3TypesGiveTheVectorsTheyName()
		{
			SchematicVector3_SetAxisType setAxis = new SchematicVector3_SetAxisType();
			setAxis.xAxis = new SchematicFloat(4);
			setAxis.yAxis = new SchematicFloat(5);
			setAxis.zAxis = new SchematicFloat(6);
			SchematicVector3_Vector3VariableType variable = new SchematicVector3_Vector3VariableType();
			// Reads 'pos' (1, 2, 3) from Sources.
			variable.variable = Get(ListVariableOrigin.Global, "pos");
			SchematicVector3_GameObjectType position = new SchematicVector3_GameObjectType();
			position.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicVector3_GameObjectType scale = new SchematicVector3_GameObjectType();
			scale.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			// The scale origin reads the camera's transform scale (2, 2, 2).
			scale.transformValue.valueOrigin = TransformVectorOrigin.Scale;
			Physics.gravity = new Vector3(0, -5, 0);
			// The 2D gravity (1, -2) comes back as (1, -2, 0).
			Physics2D.gravity = new Vector2(1, -2);

			Run(Join(Sources(),
				VectorTo(ListVariableOrigin.Global, "v.setAxis", setAxis),
				VectorTo(ListVariableOrigin.Global, "v.variable", variable),
				VectorTo(ListVariableOrigin.Global, "v.direction", new SchematicVector3_DirectionType(Vector3Direction.Left)),
				VectorTo(ListVariableOrigin.Global, "v.position", position),
				VectorTo(ListVariableOrigin.Global, "v.scale", scale),
				VectorTo(ListVariableOrigin.Global, "v.gravity", new SchematicVector3_Gravity3DType()),
				VectorTo(ListVariableOrigin.Global, "v.gravity2D", new SchematicVector3_Gravity2DType()),
				VectorTo(ListVariableOrigin.Global, "v.onSphere", new SchematicVector3_RandomOnSphereType())));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(new Vector3(4, 5, 6), variables.GetVector3("v.setAxis"));
			Assert.Equal(new Vector3(1, 2, 3), variables.GetVector3("v.variable"));
			Assert.Equal(Vector3.left, variables.GetVector3("v.direction"));
			Assert.Equal(new Vector3(0, 3, 4), variables.GetVector3("v.position"));
			Assert.Equal(new Vector3(2, 2, 2), variables.GetVector3("v.scale"));
			Assert.Equal(new Vector3(0, -5, 0), variables.GetVector3("v.gravity"));
			Assert.Equal(new Vector3(1, -2, 0), variables.GetVector3("v.gravity2D"));
			// A random point on the unit sphere can only be checked by its length of 1.
			Assert.Equal(1, variables.GetVector3("v.onSphere").magnitude, 4);
		}

		[Fact]
		public void SchematicStringTypesGiveTheTextsTheyName()
		{
			PlayerPrefs.SetString("nick", "Ace");
			// 'owner' is written under two origins, "chest's" for the object ID 'chest' and
			// "camera's" for the camera; the objectID and object readers must pick the right one.
			SchematicChangeVariable local = TextTo(ListVariableOrigin.Local, "ls", new SchematicString_ValueType("local"));
			SchematicChangeVariable global = TextTo(ListVariableOrigin.Global, "gs", new SchematicString_ValueType("global"));
			SchematicChangeVariable chest = TextTo(ListVariableOrigin.ObjectID, "owner", new SchematicString_ValueType("chest's"));
			SchematicChangeVariable onCamera = TextTo(ListVariableOrigin.Object, "owner", new SchematicString_ValueType("camera's"));
			SchematicString_LocalVariableType localType = new SchematicString_LocalVariableType();
			localType.value = "ls";
			SchematicString_GlobalVariableType globalType = new SchematicString_GlobalVariableType();
			globalType.value = "gs";
			SchematicString_ObjectIDVariableType objectID = new SchematicString_ObjectIDVariableType();
			objectID.objectID = "chest";
			objectID.value = "owner";
			SchematicString_ObjectVariableType objectType = new SchematicString_ObjectVariableType();
			objectType.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			objectType.value = "owner";
			SchematicString_GlobalVariableListType list = new SchematicString_GlobalVariableListType();
			list.value = "names";
			// Index 1 of 'names' (a, b) is b.
			list.listIndex = new SchematicFloat(1);
			// With no object set, the name type reads "Game Starter", the machine object's name.
			SchematicString_GameObjectNameType name = new SchematicString_GameObjectNameType();
			SchematicString_GameObjectTagType tag = new SchematicString_GameObjectTagType();
			tag.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicString_PlayerPrefsType prefs = new SchematicString_PlayerPrefsType();
			prefs.value = "nick";
			SchematicString_DataPathType path = new SchematicString_DataPathType();
			path.value = "/saves";
			SchematicString_DateAndTimeType year = new SchematicString_DateAndTimeType();
			year.isUTC = true;
			year.format = "yyyy";
			// 400 days in seconds is 34,560,000, so "yyyy" gives the year of the UTC date 400 days
			// from now.
			year.offset = 400 * 24 * 3600;
			// the object ID 'chest' variables selected into the global selected data 'picked'
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			// The select node runs before the change node that writes the chest's 'owner' and
			// 'loot', yet the test expects those values to be read through 'picked'.
			select.dataChange.selectedData.key = new SchematicString("picked");
			select.variable.origin = VariableOrigin.ObjectID;
			select.variable.objectID = "chest";
			SchematicString_SelectedDataVariableType selected = new SchematicString_SelectedDataVariableType("owner");
			selected.selectedData.key = new SchematicString("picked");
			// lists: the chest's 'loot' gem, coin; the camera's 'tags' x; the local 'll' p
			SchematicString_SelectedDataVariableListType selectedList = new SchematicString_SelectedDataVariableListType("loot");
			// With its default list origin the selected list reads gem, the first of gem and coin.
			selectedList.selectedData.key = new SchematicString("picked");
			SchematicString_ObjectIDVariableListType chestList = new SchematicString_ObjectIDVariableListType();
			chestList.objectID = "chest";
			chestList.value = "loot";
			// Last of the chest's gem and coin is coin.
			chestList.listOrigin = VariableListGetType.Last;
			SchematicString_ObjectVariableListType cameraList = new SchematicString_ObjectVariableListType();
			cameraList.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			cameraList.value = "tags";
			SchematicString_LocalVariableListType localList = new SchematicString_LocalVariableListType();
			localList.value = "ll";
			// Random over the one-entry list 'll' can only give p.
			localList.listOrigin = VariableListGetType.Random;

			// select is the only node before the change node; the sources and the chest, camera
			// and local values precede every reader in the list.
			Run(TestHost.Project(), new BaseSchematicNode[] { select }, Join(Sources(), local, global, chest, onCamera,
				TextTo(ListVariableOrigin.ObjectIDList, "loot", new SchematicString_ValueType("gem")),
				TextTo(ListVariableOrigin.ObjectIDList, "loot", new SchematicString_ValueType("coin")),
				TextTo(ListVariableOrigin.ObjectList, "tags", new SchematicString_ValueType("x")),
				TextTo(ListVariableOrigin.LocalList, "ll", new SchematicString_ValueType("p")),
				TextTo(ListVariableOrigin.Global, "s.selected", selected),
				TextTo(ListVariableOrigin.Global, "s.selectedList", selectedList),
				TextTo(ListVariableOrigin.Global, "s.chestList", chestList),
				TextTo(ListVariableOrigin.Global, "s.cameraList", cameraList),
				TextTo(ListVariableOrigin.Global, "s.localList", localList),
				TextTo(ListVariableOrigin.Global, "s.local", localType),
				TextTo(ListVariableOrigin.Global, "s.global", globalType),
				TextTo(ListVariableOrigin.Global, "s.objectID", objectID),
				TextTo(ListVariableOrigin.Global, "s.object", objectType),
				TextTo(ListVariableOrigin.Global, "s.list", list),
				TextTo(ListVariableOrigin.Global, "s.name", name),
				TextTo(ListVariableOrigin.Global, "s.tag", tag),
				TextTo(ListVariableOrigin.Global, "s.prefs", prefs),
				TextTo(ListVariableOrigin.Global, "s.path", path),
				TextTo(ListVariableOrigin.Global, "s.nextYear", year),
				TextTo(ListVariableOrigin.Global, "s.guid", new SchematicString_GUIDType())));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal("chest's", variables.GetString("s.selected"));
			Assert.Equal("gem", variables.GetString("s.selectedList"));
			Assert.Equal("coin", variables.GetString("s.chestList"));
			Assert.Equal("x", variables.GetString("s.cameraList"));
			Assert.Equal("p", variables.GetString("s.localList"));
			Assert.Equal("local", variables.GetString("s.local"));
			Assert.Equal("global", variables.GetString("s.global"));
			Assert.Equal("chest's", variables.GetString("s.objectID"));
			Assert.Equal("camera's", variables.GetString("s.object"));
			Assert.Equal("b", variables.GetString("s.list"));
			Assert.Equal("Game Starter", variables.GetString("s.name"));
			Assert.Equal("MainCamera", variables.GetString("s.tag"));
			Assert.Equal("Ace", variables.GetString("s.prefs"));
			// The data path type appends its value to Application.dataPath, unlike the persistent
			// data path type in the template test.
			Assert.Equal(Application.dataPath + "/saves", variables.GetString("s.path"));
			Assert.Equal(System.DateTime.UtcNow.AddDays(400).Year.ToString(), variables.GetString("s.nextYear"));
			// A GUID cannot be predicted, so only its parsing and being non-empty are checked.
			Assert.True(System.Guid.TryParse(variables.GetString("s.guid"), out System.Guid guid) && guid != System.Guid.Empty);
		}

		[Fact]
		public void SchematicBoolTypesGiveTheStatesTheyName()
		{
			Input.SetButton("Fire1", true);
			// The variable written first, 'b.value', is what flag and notFlag read back.
			SchematicBool_ValueType value = new SchematicBool_ValueType();
			value.value = true;
			SchematicBool_BoolVariableType flag = new SchematicBool_BoolVariableType();
			flag.variable = Get(ListVariableOrigin.Global, "b.value");
			SchematicBool_BoolVariableType notFlag = new SchematicBool_BoolVariableType();
			notFlag.variable = Get(ListVariableOrigin.Global, "b.value");
			notFlag.negate = true;
			// Negating the pause state gives true while the game runs unpaused.
			SchematicBool_PauseStateType running = new SchematicBool_PauseStateType();
			running.negate = true;
			SchematicBool_UnityInputButtonType held = new SchematicBool_UnityInputButtonType();
			held.unityInputName = new SchematicString("Fire1");
			held.unityInputHandling = InputHandling.Hold;
			SchematicBool_UnityInputButtonType released = new SchematicBool_UnityInputButtonType();
			released.unityInputName = new SchematicString("Fire1");
			// Fire1 is held and never released, so Hold gives true and Up false.
			released.unityInputHandling = InputHandling.Up;

			Run(
				BoolTo(ListVariableOrigin.Global, "b.value", value),
				BoolTo(ListVariableOrigin.Global, "b.variable", flag),
				BoolTo(ListVariableOrigin.Global, "b.negated", notFlag),
				BoolTo(ListVariableOrigin.Global, "b.running", running),
				BoolTo(ListVariableOrigin.Global, "b.held", held),
				BoolTo(ListVariableOrigin.Global, "b.released", released));

			VariableHandler variables = Maki.Game.Variables;
			Assert.True(variables.GetBool("b.value"));
			Assert.True(variables.GetBool("b.variable"));
			Assert.False(variables.GetBool("b.negated"));
			Assert.True(variables.GetBool("b.running"));
			Assert.True(variables.GetBool("b.held"));
			Assert.False(variables.GetBool("b.released"));
		}

		// A change of the given value's kind in a variable change template, into a global variable.
		private static ChangeVariable TemplateChange(string key, VariableType type)
		{
			// Only key and type are set, so the change keeps its default origin; Into sets origin
			// and objects where a test needs another one.
			ChangeVariable change = new ChangeVariable();
			change.variable.variable.key = new StringValue(key);
			change.variable.type = type;
			return change;
		}

		private static ChangeVariable FloatValueTo(string key, FloatValue_BaseType settings, FloatMathType math = FloatMathType.None)
		{
			ChangeVariable change = TemplateChange(key, VariableType.Float);
			change.variable.floatValue = new FloatValue();
			// The type string and settings are set from the same instance, as in the Schematic
			// helpers above.
			change.variable.floatValue.type = settings.GetType().ToString();
			change.variable.floatValue.settings = settings;
			change.variable.floatValue.mathType = math;
			return change;
		}

		private static ChangeVariable Vector3ValueTo(string key, Vector3Value_BaseType settings)
		{
			ChangeVariable change = TemplateChange(key, VariableType.Vector3);
			change.variable.vector3Value = new Vector3Value();
			change.variable.vector3Value.type = settings.GetType().ToString();
			change.variable.vector3Value.settings = settings;
			return change;
		}

		private static ChangeVariable StringValueTo(string key, StringValue_BaseType settings)
		{
			ChangeVariable change = TemplateChange(key, VariableType.String);
			change.variable.stringValue = new StringValue();
			change.variable.stringValue.type = settings.GetType().ToString();
			change.variable.stringValue.settings = settings;
			return change;
		}

		private static ChangeVariable BoolValueTo(string key, BoolValue_BaseType settings)
		{
			ChangeVariable change = TemplateChange(key, VariableType.Bool);
			change.variable.boolValue = new BoolValue();
			change.variable.boolValue.type = settings.GetType().ToString();
			change.variable.boolValue.settings = settings;
			return change;
		}

		// The change into the given origin: the target's variables or the object ID 'chest'.
		private static ChangeVariable Into(ListVariableOriginSimple origin, ChangeVariable change)
		{
			// Target selections resolve to the camera that RunTemplate's use change passes as
			// target; ObjectID origins use 'chest'.
			change.variable.variable.origin = origin;
			change.variable.variable.fromObject = Selection(GameObjectType.Target);
			change.variable.variable.objectID = "chest";
			return change;
		}

		private static GameObjectSelection Selection(GameObjectType type)
		{
			GameObjectSelection selection = new GameObjectSelection();
			selection.type = type;
			return selection;
		}

		// Boots with a start schematic whose change variables node sets the sources, the camera's
		// float 'speed' 4.5, the object ID 'chest' string 'owner', then uses the project's variable
		// change template of the given changes with the machine object as user and the camera as target.
		private static void RunTemplate(params ChangeVariable[] changes)
		{
			RunTemplate(new BaseSchematicNode[0], changes);
		}

		private static void RunTemplate(BaseSchematicNode[] before, params ChangeVariable[] changes)
		{
			// templates.data is replaced by this single template. The use change leaves its
			// template selection at the default, which the tests expect to pick this one.
			VariableChangeTemplatesSettings templates = new VariableChangeTemplatesSettings(null);
			VariableChangeTemplate template = new VariableChangeTemplate("values");
			template.change.variable = changes;
			templates.data = new VariableChangeTemplate[] { template };
			// 'speed' 4.5 on the camera is what the target float reader in the float test reads.
			SchematicChangeVariable speed = Change(ListVariableOrigin.Object, "speed", VariableType.Float);
			speed.variable.floatValue = new SchematicFloat(4.5f);
			SchematicChangeVariable use = new SchematicChangeVariable();
			// A Template change runs the template's changes with the machine object as user and
			// the camera as target.
			use.changeType = VariableChangeType.Template;
			use.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			use.targetObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			// The sources, speed and the chest's 'owner' are written before the template runs, so
			// its readers find them.
			Run(TestHost.Project(templates), before, Join(Sources(), speed,
				TextTo(ListVariableOrigin.ObjectID, "owner", new SchematicString_ValueType("chest's")), use));
		}

		[Fact]
		public void FloatValueTypesGiveTheValuesTheyName()
		{
			PlayerPrefs.SetInt("lives", 3);
			Input.SetAxis("Vertical", -0.25f);
			FloatValue_RandomType random = new FloatValue_RandomType();
			random.value = 3;
			random.value2 = 3;
			FloatValue_IntVariableType intVariable = new FloatValue_IntVariableType();
			// With the default origin 'count' is the global int 7.
			intVariable.variable.key = new StringValue("count");
			FloatValue_FloatVariableType floatVariable = new FloatValue_FloatVariableType();
			floatVariable.variable.origin = ListVariableOriginSimple.Object;
			floatVariable.variable.fromObject = Selection(GameObjectType.Target);
			floatVariable.variable.key = new StringValue("speed");
			FloatValue_Vector3VariableType axis = new FloatValue_Vector3VariableType();
			axis.variable.key = new StringValue("pos");
			// The Z axis of 'pos' (1, 2, 3) is 3.
			axis.axisType = AxisType.Z;
			FloatValue_Vector3VariableMagnitudeType magnitude = new FloatValue_Vector3VariableMagnitudeType();
			// Not a square magnitude here, so sqrt(14), about 3.742.
			magnitude.variable.key = new StringValue("pos");
			FloatValue_StringListCountType count = new FloatValue_StringListCountType();
			count.listCount.key = new StringValue("names");
			FloatValue_GameObjectType position = new FloatValue_GameObjectType();
			position.usedObject = Selection(GameObjectType.Target);
			// The Y of the target camera's position (0, 3, 4) is 3.
			position.axisType = AxisType.Y;
			FloatValue_DistanceType distance = new FloatValue_DistanceType();
			distance.distanceTo = Selection(GameObjectType.Target);
			distance.ignoreRadius = true;
			FloatValueVector3DistanceType vectorDistance = new FloatValueVector3DistanceType();
			vectorDistance.from = new Vector3Value(new Vector3(1, 2, 9));
			vectorDistance.to = new Vector3Value(new Vector3(4, 6, 0));
			// From (1, 2, 9) to (4, 6, 0) with Z ignored: dx 3 and dy 4 give 5.
			vectorDistance.ignoreDistance.z = true;
			FloatValue_PlayerPrefsType prefs = new FloatValue_PlayerPrefsType();
			prefs.playerPrefsKey = "lives";
			// The int preference 3 is read as the float 3.
			prefs.isInt = true;
			FloatValue_LayerMaskType layers = new FloatValue_LayerMaskType();
			layers.layerMask = 6;
			FloatValue_UnityInputAxisType input = new FloatValue_UnityInputAxisType();
			input.unityInputName = new StringValue("Vertical");
			// 'scores' is pushed with 1.5 and then 2.5 inside the template before F.last runs, so
			// its last entry is 2.5.
			FloatValue_FloatVariableType last = new FloatValue_FloatVariableType();
			last.variable.origin = ListVariableOriginSimple.GlobalList;
			last.variable.listOrigin = VariableListGetType.Last;
			last.variable.key = new StringValue("scores");
			FloatValue_FormulaType formulaValue = new FloatValue_FormulaType();
			formulaValue.initialValue = 9;

			// Order matters: the 'scores' pushes come before F.last, and F.sum is last.
			RunTemplate(
				FloatValueTo("F.value", new FloatValue_ValueType(2.5f)),
				FloatValueTo("F.random", random),
				FloatValueTo("F.int", intVariable),
				FloatValueTo("F.float", floatVariable),
				FloatValueTo("F.axis", axis),
				FloatValueTo("F.magnitude", magnitude),
				FloatValueTo("F.count", count),
				FloatValueTo("F.position", position),
				FloatValueTo("F.distance", distance),
				FloatValueTo("F.vectorDistance", vectorDistance),
				FloatValueTo("F.prefs", prefs),
				FloatValueTo("F.layers", layers),
				FloatValueTo("F.input", input),
				FloatValueTo("F.formula", formulaValue),
				Into(ListVariableOriginSimple.GlobalList, FloatValueTo("scores", new FloatValue_ValueType(1.5f))),
				Into(ListVariableOriginSimple.GlobalList, FloatValueTo("scores", new FloatValue_ValueType(2.5f))),
				FloatValueTo("F.last", last),
				FloatValueTo("F.sum", new FloatValue_ValueType(4), FloatMathType.Sum));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(2.5f, variables.GetFloat("F.value"));
			Assert.Equal(3, variables.GetFloat("F.random"));
			Assert.Equal(7, variables.GetFloat("F.int"));
			Assert.Equal(4.5f, variables.GetFloat("F.float"));
			Assert.Equal(3, variables.GetFloat("F.axis"));
			Assert.Equal(Mathf.Sqrt(14), variables.GetFloat("F.magnitude"), 4);
			Assert.Equal(2, variables.GetFloat("F.count"));
			Assert.Equal(3, variables.GetFloat("F.position"));
			Assert.Equal(5, variables.GetFloat("F.distance"), 4);
			Assert.Equal(5, variables.GetFloat("F.vectorDistance"), 4);
			Assert.Equal(3, variables.GetFloat("F.prefs"));
			Assert.Equal(6, variables.GetFloat("F.layers"));
			Assert.Equal(-0.25f, variables.GetFloat("F.input"));
			Assert.Equal(9, variables.GetFloat("F.formula"));
			Assert.Equal(2.5f, variables.GetFloat("F.last"));
			// Sum turns 4 into 1 + 2 + 3 + 4 = 10.
			Assert.Equal(10, variables.GetFloat("F.sum"));
		}

		[Fact]
		public void Vector3ValueTypesGiveTheVectorsTheyName()
		{
			Vector3Value_SetAxisType setAxis = new Vector3Value_SetAxisType();
			setAxis.xAxis = new FloatValue(4);
			setAxis.yAxis = new FloatValue(5);
			setAxis.zAxis = new FloatValue(6);
			Vector3Value_Vector3VariableType variable = new Vector3Value_Vector3VariableType();
			variable.variable.key = new StringValue("pos");
			Vector3Value_DirectionType direction = new Vector3Value_DirectionType();
			// Back is (0, 0, -1).
			direction.direction = Vector3Direction.Back;
			Vector3Value_GameObjectType position = new Vector3Value_GameObjectType();
			// The target is the camera, so position and scale read (0, 3, 4) and (2, 2, 2).
			position.usedObject = Selection(GameObjectType.Target);
			Vector3Value_GameObjectType scale = new Vector3Value_GameObjectType();
			scale.usedObject = Selection(GameObjectType.Target);
			scale.transformValue.valueOrigin = TransformVectorOrigin.Scale;
			Physics.gravity = new Vector3(0, -5, 0);
			Physics2D.gravity = new Vector2(1, -2);

			RunTemplate(
				Vector3ValueTo("V.setAxis", setAxis),
				Vector3ValueTo("V.variable", variable),
				Vector3ValueTo("V.direction", direction),
				Vector3ValueTo("V.position", position),
				Vector3ValueTo("V.scale", scale),
				Vector3ValueTo("V.gravity", new Vector3Value_Gravity3DType()),
				Vector3ValueTo("V.gravity2D", new Vector3Value_Gravity2DType()),
				Vector3ValueTo("V.onSphere", new Vector3Value_RandomOnSphereType()));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(new Vector3(4, 5, 6), variables.GetVector3("V.setAxis"));
			Assert.Equal(new Vector3(1, 2, 3), variables.GetVector3("V.variable"));
			Assert.Equal(Vector3.back, variables.GetVector3("V.direction"));
			Assert.Equal(new Vector3(0, 3, 4), variables.GetVector3("V.position"));
			Assert.Equal(new Vector3(2, 2, 2), variables.GetVector3("V.scale"));
			Assert.Equal(new Vector3(0, -5, 0), variables.GetVector3("V.gravity"));
			Assert.Equal(new Vector3(1, -2, 0), variables.GetVector3("V.gravity2D"));
			Assert.Equal(1, variables.GetVector3("V.onSphere").magnitude, 4);
		}

		[Fact]
		public void StringValueTypesGiveTheTextsTheyName()
		{
			PlayerPrefs.SetString("nick", "Ace");
			StringValue_GlobalVariableType global = new StringValue_GlobalVariableType();
			global.value = "owner";
			StringValue_ObjectIDVariableType objectID = new StringValue_ObjectIDVariableType();
			objectID.objectID = "chest";
			objectID.value = "owner";
			StringValue_GlobalVariableListType list = new StringValue_GlobalVariableListType();
			list.value = "names";
			list.listIndex = new FloatValue(1);
			StringValue_GameObjectNameType name = new StringValue_GameObjectNameType();
			StringValue_GameObjectTagType tag = new StringValue_GameObjectTagType();
			tag.objectOrigin = Selection(GameObjectType.Target);
			StringValue_PlayerPrefsType prefs = new StringValue_PlayerPrefsType();
			prefs.value = "nick";
			StringValue_PersistentDataPathType path = new StringValue_PersistentDataPathType();
			// The persistent data path type appends its value to Application.persistentDataPath.
			path.value = "/saves";
			// the target's 'owner' and list 'tags' x; the chest's list 'loot' gem, coin
			StringValue_ObjectVariableType onTarget = new StringValue_ObjectVariableType();
			onTarget.objectOrigin = Selection(GameObjectType.Target);
			onTarget.value = "owner";
			StringValue_ObjectVariableListType targetList = new StringValue_ObjectVariableListType();
			targetList.objectOrigin = Selection(GameObjectType.Target);
			targetList.value = "tags";
			StringValue_ObjectIDVariableListType chestList = new StringValue_ObjectIDVariableListType();
			chestList.objectID = "chest";
			chestList.value = "loot";
			chestList.listOrigin = VariableListGetType.Last;
			// the object ID 'chest' variables selected into the global selected data 'picked'
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			select.dataChange.selectedData.key = new SchematicString("picked");
			select.variable.origin = VariableOrigin.ObjectID;
			select.variable.objectID = "chest";
			StringValue_SelectedDataVariableType selected = new StringValue_SelectedDataVariableType();
			selected.selectedData.key = new StringValue("picked");
			selected.value = "owner";
			StringValue_SelectedDataVariableListType selectedList = new StringValue_SelectedDataVariableListType();
			selectedList.selectedData.key = new StringValue("picked");
			selectedList.value = "loot";

			// The first change sets the global 'owner' to "global" and the second sets the target
			// camera's 'owner' to "camera's"; with the chest's "chest's" from RunTemplate, three
			// 'owner' variables exist side by side.
			RunTemplate(new BaseSchematicNode[] { select },
				StringValueTo("owner", new StringValue_ValueType("global")),
				Into(ListVariableOriginSimple.Object, StringValueTo("owner", new StringValue_ValueType("camera's"))),
				Into(ListVariableOriginSimple.ObjectList, StringValueTo("tags", new StringValue_ValueType("x"))),
				Into(ListVariableOriginSimple.ObjectIDList, StringValueTo("loot", new StringValue_ValueType("gem"))),
				Into(ListVariableOriginSimple.ObjectIDList, StringValueTo("loot", new StringValue_ValueType("coin"))),
				StringValueTo("S.global", global),
				StringValueTo("S.object", onTarget),
				StringValueTo("S.targetList", targetList),
				StringValueTo("S.chestList", chestList),
				StringValueTo("S.selected", selected),
				StringValueTo("S.selectedList", selectedList),
				StringValueTo("S.objectID", objectID),
				StringValueTo("S.list", list),
				StringValueTo("S.name", name),
				StringValueTo("S.tag", tag),
				StringValueTo("S.prefs", prefs),
				StringValueTo("S.path", path));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal("global", variables.GetString("S.global"));
			Assert.Equal("camera's", variables.GetString("S.object"));
			Assert.Equal("x", variables.GetString("S.targetList"));
			Assert.Equal("coin", variables.GetString("S.chestList"));
			Assert.Equal("chest's", variables.GetString("S.selected"));
			Assert.Equal("gem", variables.GetString("S.selectedList"));
			Assert.Equal("chest's", variables.GetString("S.objectID"));
			Assert.Equal("b", variables.GetString("S.list"));
			Assert.Equal("Game Starter", variables.GetString("S.name"));
			Assert.Equal("MainCamera", variables.GetString("S.tag"));
			Assert.Equal("Ace", variables.GetString("S.prefs"));
			Assert.Equal(Application.persistentDataPath + "/saves", variables.GetString("S.path"));
		}

		[Fact]
		public void BoolValueTypesGiveTheStatesTheyName()
		{
			Input.SetButton("Jump", true);
			BoolValue_BoolVariableType flag = new BoolValue_BoolVariableType();
			// Reads 'B.value', which the template's first change sets true.
			flag.variable.key = new StringValue("B.value");
			BoolValue_BoolVariableType notFlag = new BoolValue_BoolVariableType();
			notFlag.variable.key = new StringValue("B.value");
			notFlag.negate = true;
			// Negating the pause state gives true while the game is not paused.
			BoolValue_PauseStateType running = new BoolValue_PauseStateType();
			running.negate = true;
			BoolValue_UnityInputButtonType held = new BoolValue_UnityInputButtonType();
			held.unityInputName = new StringValue("Jump");
			held.unityInputHandling = InputHandling.Hold;
			BoolValue_UnityInputButtonType released = new BoolValue_UnityInputButtonType();
			released.unityInputName = new StringValue("Jump");
			// Jump is held and never released, so Hold gives true and Up false.
			released.unityInputHandling = InputHandling.Up;

			RunTemplate(
				BoolValueTo("B.value", new BoolValue_ValueType(true)),
				BoolValueTo("B.variable", flag),
				BoolValueTo("B.negated", notFlag),
				BoolValueTo("B.running", running),
				BoolValueTo("B.held", held),
				BoolValueTo("B.released", released));

			VariableHandler variables = Maki.Game.Variables;
			Assert.True(variables.GetBool("B.value"));
			Assert.True(variables.GetBool("B.variable"));
			Assert.False(variables.GetBool("B.negated"));
			Assert.True(variables.GetBool("B.running"));
			Assert.True(variables.GetBool("B.held"));
			Assert.False(variables.GetBool("B.released"));
		}

		[Fact]
		public void GridTypesGiveTheSizeIndexAndCellOfTheGrid()
		{
			// a grid of 4 x 2 x 3 cells at (10, 0, 0), cells 2 apart
			CreateGridNode create = new CreateGridNode();
			// The grid is 4 x 2 x 3 cells at (10, 0, 0), with cells 2 apart on each axis.
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(4, 2, 3));
			create.position = new SchematicVector3(new Vector3(10, 0, 0));
			create.cellPosition = new SchematicVector3(new Vector3(2, 2, 2));
			SchematicFloat_GridSizeType sizeY = new SchematicFloat_GridSizeType();
			sizeY.gridKey = new SchematicString("board");
			sizeY.axisType = AxisType.Y;
			SchematicFloat_GridMaxIndexType maxZ = new SchematicFloat_GridMaxIndexType();
			maxZ.gridKey = new SchematicString("board");
			// The maximum Z index is 3 - 1 = 2.
			maxZ.axisType = AxisType.Z;
			SchematicVector3_GridSizeType size = new SchematicVector3_GridSizeType();
			size.gridKey = new SchematicString("board");
			SchematicVector3_GridMaxIndexType max = new SchematicVector3_GridMaxIndexType();
			max.gridKey = new SchematicString("board");
			SchematicVector3_GridCellPositionType cell = new SchematicVector3_GridCellPositionType();
			cell.gridIndex.gridKey = new SchematicString("board");
			// The cell position (10 + 1 * 2, 0 + 0 * 2, 0 + 2 * 2) gives (12, 0, 4).
			cell.gridIndex.index = new SchematicVector3(new Vector3(1, 0, 2));
			FloatValue_GridSizeType sizeX = new FloatValue_GridSizeType();
			sizeX.gridKey = new StringValue("board");
			FloatValue_GridMaxIndexType maxY = new FloatValue_GridMaxIndexType();
			maxY.gridKey = new StringValue("board");
			// The maximum Y index is 2 - 1 = 1.
			maxY.axisType = AxisType.Y;
			Vector3Value_GridMaxIndexType valueMax = new Vector3Value_GridMaxIndexType();
			valueMax.gridKey = new StringValue("board");
			// the camera set into the cell (1, 0, 2), staying where it is
			SetGridCellNode place = new SetGridCellNode();
			place.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			place.gridIndex.gridKey = new SchematicString("board");
			place.gridIndex.index = new SchematicVector3(new Vector3(1, 0, 2));
			// The camera is only registered in cell (1, 0, 2), not moved, rotated or mounted, so
			// its position stays (0, 3, 4) for the other tests' values.
			place.setPosition = false;
			place.setRotation = false;
			place.mount = false;
			SchematicVector3_GridObjectIndexType objectIndex = new SchematicVector3_GridObjectIndexType();
			objectIndex.gridKey = new SchematicString("board");
			objectIndex.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			Vector3Value_GridObjectIndexType valueIndex = new Vector3Value_GridObjectIndexType();
			valueIndex.gridKey = new StringValue("board");
			valueIndex.usedObject = Selection(GameObjectType.Target);
			VariableChangeTemplatesSettings templates = new VariableChangeTemplatesSettings(null);
			// The default template settings hold a template at index 0; its changes are replaced
			// here.
			templates.data[0].change.variable = new ChangeVariable[]
			{
				FloatValueTo("G.sizeX", sizeX),
				FloatValueTo("G.maxY", maxY),
				Vector3ValueTo("G.max", valueMax),
				Vector3ValueTo("G.index", valueIndex)
			};
			SchematicChangeVariable use = new SchematicChangeVariable();
			use.changeType = VariableChangeType.Template;
			use.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			use.targetObject = new SchematicObjectSelection(SchematicObjectType.Camera);

			// create and place run before the change node, so the grid exists and holds the camera
			// when the readers run.
			Run(TestHost.Project(templates), new BaseSchematicNode[] { create, place },
				VectorTo(ListVariableOrigin.Global, "g.index", objectIndex),
				FloatTo("g.sizeY", sizeY),
				FloatTo("g.maxZ", maxZ),
				VectorTo(ListVariableOrigin.Global, "g.size", size),
				VectorTo(ListVariableOrigin.Global, "g.max", max),
				VectorTo(ListVariableOrigin.Global, "g.cell", cell),
				use);

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(2, variables.GetFloat("g.sizeY"));
			Assert.Equal(2, variables.GetFloat("g.maxZ"));
			Assert.Equal(new Vector3(4, 2, 3), variables.GetVector3("g.size"));
			// The maximum index is the size minus one on each axis: (4, 2, 3) gives (3, 1, 2).
			Assert.Equal(new Vector3(3, 1, 2), variables.GetVector3("g.max"));
			Assert.Equal(new Vector3(12, 0, 4), variables.GetVector3("g.cell"));
			Assert.Equal(4, variables.GetFloat("G.sizeX"));
			Assert.Equal(1, variables.GetFloat("G.maxY"));
			Assert.Equal(new Vector3(3, 1, 2), variables.GetVector3("G.max"));
			Assert.Equal(new Vector3(1, 0, 2), variables.GetVector3("g.index"));
			Assert.Equal(new Vector3(1, 0, 2), variables.GetVector3("G.index"));
		}

		[Fact]
		public void InputKeyTypesReadTheKeysAxisAndButton()
		{
			// the keys' names are language data, made with a running project as the editor does
			TestHost.Boot(null);
			// Fire is input key 0 and Move key 1.
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", InputKeyType.UnityButton, "Fire1");
			fire.handling = InputHandling.Hold;
			keys.data = new InputKey[] { fire, new InputKey("Move", InputKeyType.UnityAxis, "Horizontal") };
			VariableChangeTemplatesSettings templates = new VariableChangeTemplatesSettings(null);
			FloatValue_InputKeyAxisType valueAxis = new FloatValue_InputKeyAxisType();
			// Key 1 is Move, read from the "Horizontal" axis.
			valueAxis.keyID = 1;
			// The key ID is left at its default, and the test expects it to read Fire, which is
			// held.
			BoolValue_InputKeyButtonType valueButton = new BoolValue_InputKeyButtonType();
			templates.data[0].change.variable = new ChangeVariable[]
			{
				FloatValueTo("I.axis", valueAxis),
				BoolValueTo("I.button", valueButton)
			};
			SchematicChangeVariable use = new SchematicChangeVariable();
			use.changeType = VariableChangeType.Template;
			use.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			// Here user and target are both the machine object.
			use.targetObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			SchematicFloat_InputKeyAxisType axis = new SchematicFloat_InputKeyAxisType();
			axis.keyID = 1;
			SchematicBool_InputKeyButtonType button = new SchematicBool_InputKeyButtonType();
			SchematicBool_InputKeyButtonType notButton = new SchematicBool_InputKeyButtonType();
			notButton.negate = true;
			Input.SetButton("Fire1", true);
			Input.SetAxis("Horizontal", -0.75f);

			// The wait puts the change node after the boot, and Step(10) afterwards lets the 0.05
			// s wait run out before the variables are read.
			Run(TestHost.Project(keys, templates), new BaseSchematicNode[] { Wait(0.05f) },
				FloatTo("i.axis", axis),
				BoolTo(ListVariableOrigin.Global, "i.button", button),
				BoolTo(ListVariableOrigin.Global, "i.notButton", notButton),
				use);
			Step(10);

			VariableHandler variables = Maki.Game.Variables;
			// Both the schematic and template axis readers return the -0.75 set on "Horizontal",
			// and the buttons see Fire1 held.
			Assert.Equal(-0.75f, variables.GetFloat("i.axis"));
			Assert.True(variables.GetBool("i.button"));
			Assert.False(variables.GetBool("i.notButton"));
			Assert.Equal(-0.75f, variables.GetFloat("I.axis"));
			Assert.True(variables.GetBool("I.button"));
		}
	}
}
