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
		private readonly GameObject camera;

		public ValueTests()
		{
			EngineHost.Reset();
			// the scene's main camera at (0, 3, 4), scale 2, with local object variables
			this.camera = new GameObject("Main Camera");
			this.camera.tag = "MainCamera";
			this.camera.AddComponent<Camera>();
			this.camera.transform.position = new Vector3(0, 3, 4);
			this.camera.transform.localScale = new Vector3(2, 2, 2);
			this.camera.AddComponent<ObjectVariablesComponent>().localVariables = true;
		}

		private static SchematicChangeVariable Change(ListVariableOrigin origin, string key, VariableType type)
		{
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
			SchematicChangeVariable change = Change(ListVariableOrigin.Global, key, VariableType.Float);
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
			change.variable.stringValue.type = settings.GetType().ToString();
			change.variable.stringValue.settings = settings;
			return change;
		}

		private static SchematicChangeVariable BoolTo(ListVariableOrigin origin, string key, SchematicBool_BaseType settings)
		{
			SchematicChangeVariable change = Change(origin, key, VariableType.Bool);
			change.variable.boolValue = new SchematicBool();
			change.variable.boolValue.type = settings.GetType().ToString();
			change.variable.boolValue.settings = settings;
			return change;
		}

		private static SchematicVariableGet Get(ListVariableOrigin origin, string key)
		{
			SchematicVariableGet variable = new SchematicVariableGet();
			variable.origin = origin;
			variable.key = new SchematicString(key);
			return variable;
		}

		// Boots with a start schematic of one change variables node.
		private static void Run(params SchematicChangeVariable[] changes)
		{
			Run(TestHost.Project(), changes);
		}

		private static void Run(ProjectAsset project, params SchematicChangeVariable[] changes)
		{
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = changes;
			TestHost.Boot(project, TestHost.Schematic(node));
		}

		// The variables the value types read: global int 'count' 7, global Vector3 'pos' (1, 2, 3),
		// local float 'lf' 4.5, global string list 'names' a, b.
		private static SchematicChangeVariable[] Sources()
		{
			SchematicChangeVariable count = Change(ListVariableOrigin.Global, "count", VariableType.Int);
			count.variable.floatValue = new SchematicFloat(7);
			SchematicChangeVariable local = Change(ListVariableOrigin.Local, "lf", VariableType.Float);
			local.variable.floatValue = new SchematicFloat(4.5f);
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
			SchematicFloat_RandomType random = new SchematicFloat_RandomType();
			random.value = 3;
			random.value2 = 3;
			SchematicFloat_IntVariableType intVariable = new SchematicFloat_IntVariableType();
			intVariable.variable = Get(ListVariableOrigin.Global, "count");
			SchematicFloat_FloatVariableType floatVariable = new SchematicFloat_FloatVariableType();
			floatVariable.variable = Get(ListVariableOrigin.Local, "lf");
			SchematicFloat_Vector3VariableType axis = new SchematicFloat_Vector3VariableType();
			axis.variable = Get(ListVariableOrigin.Global, "pos");
			axis.axisType = AxisType.Y;
			SchematicFloat_Vector3VariableMagnitudeType magnitude = new SchematicFloat_Vector3VariableMagnitudeType();
			magnitude.variable = Get(ListVariableOrigin.Global, "pos");
			magnitude.isSquareMagnitude = true;
			SchematicFloat_StringListCountType count = new SchematicFloat_StringListCountType();
			count.listCount.origin = VariableOrigin.Global;
			count.listCount.key = new SchematicString("names");
			SchematicFloat_GameObjectType position = new SchematicFloat_GameObjectType();
			position.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			position.axisType = AxisType.Z;
			SchematicFloat_DistanceType distance = new SchematicFloat_DistanceType();
			distance.distanceTo = new SchematicObjectSelection(SchematicObjectType.Camera);
			distance.ignoreRadius = true;
			SchematicFloat_Vector3DistanceType vectorDistance = new SchematicFloat_Vector3DistanceType();
			vectorDistance.from = new SchematicVector3(new Vector3(1, 9, 3));
			vectorDistance.to = new SchematicVector3(new Vector3(4, 0, 7));
			vectorDistance.ignoreDistance.y = true;
			SchematicFloat_PlayerPrefsType prefs = new SchematicFloat_PlayerPrefsType();
			prefs.playerPrefsKey = "volume";
			SchematicFloat_LayerMaskType layers = new SchematicFloat_LayerMaskType();
			layers.layerMask = 5;
			SchematicFloat_UnityInputAxisType input = new SchematicFloat_UnityInputAxisType();
			input.unityInputName = new SchematicString("Horizontal");
			input.unityRawAxis = true;

			Run(Join(Sources(),
				FloatTo("f.value", new SchematicFloat_ValueType(2.5f)),
				FloatTo("f.random", random),
				FloatTo("f.int", intVariable),
				FloatTo("f.float", floatVariable),
				FloatTo("f.axis", axis),
				FloatTo("f.magnitude", magnitude),
				FloatTo("f.count", count),
				FloatTo("f.position", position),
				FloatTo("f.distance", distance),
				FloatTo("f.vectorDistance", vectorDistance),
				FloatTo("f.prefs", prefs),
				FloatTo("f.layers", layers),
				FloatTo("f.input", input),
				FloatTo("f.sum", new SchematicFloat_ValueType(5), FloatMathType.Sum)));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal(2.5f, variables.GetFloat("f.value"));
			Assert.Equal(3, variables.GetFloat("f.random"));
			Assert.Equal(7, variables.GetFloat("f.int"));
			Assert.Equal(4.5f, variables.GetFloat("f.float"));
			Assert.Equal(2, variables.GetFloat("f.axis"));
			Assert.Equal(14, variables.GetFloat("f.magnitude"), 4);
			Assert.Equal(2, variables.GetFloat("f.count"));
			Assert.Equal(4, variables.GetFloat("f.position"));
			Assert.Equal(5, variables.GetFloat("f.distance"), 4);
			Assert.Equal(5, variables.GetFloat("f.vectorDistance"), 4);
			Assert.Equal(1.25f, variables.GetFloat("f.prefs"));
			Assert.Equal(5, variables.GetFloat("f.layers"));
			Assert.Equal(0.5f, variables.GetFloat("f.input"));
			Assert.Equal(15, variables.GetFloat("f.sum"));
		}

		[Fact]
		public void SchematicVector3TypesGiveTheVectorsTheyName()
		{
			SchematicVector3_SetAxisType setAxis = new SchematicVector3_SetAxisType();
			setAxis.xAxis = new SchematicFloat(4);
			setAxis.yAxis = new SchematicFloat(5);
			setAxis.zAxis = new SchematicFloat(6);
			SchematicVector3_Vector3VariableType variable = new SchematicVector3_Vector3VariableType();
			variable.variable = Get(ListVariableOrigin.Global, "pos");
			SchematicVector3_GameObjectType position = new SchematicVector3_GameObjectType();
			position.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicVector3_GameObjectType scale = new SchematicVector3_GameObjectType();
			scale.usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			scale.transformValue.valueOrigin = TransformVectorOrigin.Scale;
			Physics.gravity = new Vector3(0, -5, 0);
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
			Assert.Equal(1, variables.GetVector3("v.onSphere").magnitude, 4);
		}

		[Fact]
		public void SchematicStringTypesGiveTheTextsTheyName()
		{
			PlayerPrefs.SetString("nick", "Ace");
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
			list.listIndex = new SchematicFloat(1);
			SchematicString_GameObjectNameType name = new SchematicString_GameObjectNameType();
			SchematicString_GameObjectTagType tag = new SchematicString_GameObjectTagType();
			tag.fromObject = new SchematicObjectSelection(SchematicObjectType.Camera);
			SchematicString_PlayerPrefsType prefs = new SchematicString_PlayerPrefsType();
			prefs.value = "nick";
			SchematicString_DataPathType path = new SchematicString_DataPathType();
			path.value = "/saves";

			Run(Join(Sources(), local, global, chest, onCamera,
				TextTo(ListVariableOrigin.Global, "s.local", localType),
				TextTo(ListVariableOrigin.Global, "s.global", globalType),
				TextTo(ListVariableOrigin.Global, "s.objectID", objectID),
				TextTo(ListVariableOrigin.Global, "s.object", objectType),
				TextTo(ListVariableOrigin.Global, "s.list", list),
				TextTo(ListVariableOrigin.Global, "s.name", name),
				TextTo(ListVariableOrigin.Global, "s.tag", tag),
				TextTo(ListVariableOrigin.Global, "s.prefs", prefs),
				TextTo(ListVariableOrigin.Global, "s.path", path)));

			VariableHandler variables = Maki.Game.Variables;
			Assert.Equal("local", variables.GetString("s.local"));
			Assert.Equal("global", variables.GetString("s.global"));
			Assert.Equal("chest's", variables.GetString("s.objectID"));
			Assert.Equal("camera's", variables.GetString("s.object"));
			Assert.Equal("b", variables.GetString("s.list"));
			Assert.Equal("Game Starter", variables.GetString("s.name"));
			Assert.Equal("MainCamera", variables.GetString("s.tag"));
			Assert.Equal("Ace", variables.GetString("s.prefs"));
			Assert.Equal(Application.dataPath + "/saves", variables.GetString("s.path"));
		}

		[Fact]
		public void SchematicBoolTypesGiveTheStatesTheyName()
		{
			Input.SetButton("Fire1", true);
			SchematicBool_ValueType value = new SchematicBool_ValueType();
			value.value = true;
			SchematicBool_BoolVariableType flag = new SchematicBool_BoolVariableType();
			flag.variable = Get(ListVariableOrigin.Global, "b.value");
			SchematicBool_BoolVariableType notFlag = new SchematicBool_BoolVariableType();
			notFlag.variable = Get(ListVariableOrigin.Global, "b.value");
			notFlag.negate = true;
			SchematicBool_PauseStateType running = new SchematicBool_PauseStateType();
			running.negate = true;
			SchematicBool_UnityInputButtonType held = new SchematicBool_UnityInputButtonType();
			held.unityInputName = new SchematicString("Fire1");
			held.unityInputHandling = InputHandling.Hold;
			SchematicBool_UnityInputButtonType released = new SchematicBool_UnityInputButtonType();
			released.unityInputName = new SchematicString("Fire1");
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
	}
}
