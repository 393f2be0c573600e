/*
 * Exercises the schematic nodes that reach outside the runtime: reflection calls, field changes
 * and reads on script components, project plugins, web downloads and application calls. The script
 * classes declared at the top are the targets, and the nodes find them by their type names as
 * plain strings. Most tests build a node chain, boot it through TestHost and add the target
 * component to the machine object after the boot, which is why such chains open with a short wait
 * node. They then step the engine until the machines end and assert on component fields, game or
 * object variables and console messages. Static fields on the targets carry results between the
 * nodes and the assertions, so the test constructor clears them. The web tests pair temporary
 * files with a loopback HttpListener run on its own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Makinom;
using Makinom.Behaviours;
using Makinom.Reflection;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

// a user's script: the component the reflection nodes call and change
public class CallTarget : MonoBehaviour
{
	/// <summary>
	/// Written only by Note, so a static call node can be checked from the test without any
	/// instance; the test constructor clears it.
	/// </summary>
	public static string lastStatic = "";
	/// <summary>
	/// Grows by the truncated product in Hit, so two calls of Hit(4, 2.5) and Hit(1, 1) give 10 and
	/// then 11.
	/// </summary>
	public int hits = 0;
	public string label = "";
	/// <summary>
	/// An auto-property rather than a field, so change, check and store nodes must be told it is a
	/// property to reach it.
	/// </summary>
	public float Speed { get; set; }
	/// <summary>
	/// Read back by the store node as euler angles: Quaternion.Euler(0, 90, 0) comes out with a y
	/// of about 90.
	/// </summary>
	public Quaternion facing = Quaternion.identity;

	public static void Note(string text, int count)
	{
		// Concatenates the text and the number, so Note("n", 3) leaves "n3".
		lastStatic = text + count;
	}

	public int Hit(int amount, float factor)
	{
		// The product is cast to int before it is added, dropping any fraction; the new running
		// total is returned so a check node can compare it.
		hits += (int)(amount * factor);
		return hits;
	}
}

// a plugin of the project: answers calls whose info is "ping"
public class CallTestPlugin : BasePluginSettings
{
	/// <summary>
	/// Every call appends its info and a semicolon, so the count and order of plugin calls show in
	/// one string.
	/// </summary>
	public static string called = "";

	public override bool Call(string info)
	{
		// Recorded before the answer, so a failing call is also visible.
		called += info + ";";
		// Only the exact info "ping" counts as success, which sends the plugin node down its
		// success branch.
		return info == "ping";
	}
}

// a user's script with overloads, members of several types and a nested object
public enum CallShape
{
	/// <summary>
	/// Declared order gives the underlying ints Square 0, Round 1 and Star 2; setting the int 2
	/// gives Star, and storing Round gives 1.
	/// </summary>
	Square,
	Round,
	Star
}

public class CallMembers : MonoBehaviour
{
	/// <summary>
	/// Set by the tests to a live instance so static member paths such as "shared.count" can carry
	/// on into an instance field.
	/// </summary>
	public static CallMembers shared;
	/// <summary>
	/// Each Pick overload and Scale appends a tag naming the type it received, so the string
	/// records which overload the call node chose, in call order.
	/// </summary>
	public string picked = "";
	public CallShape shape = CallShape.Square;
	/// <summary>
	/// A second enum field, changed from a string name rather than an int so both conversions can
	/// be checked side by side.
	/// </summary>
	public CallShape backShape = CallShape.Square;
	public bool active = false;
	public int count = 0;
	public Vector2 size = Vector2.zero;
	/// <summary>
	/// Index 1 holds 5, which is the value the array-reading store test expects.
	/// </summary>
	public int[] values = new int[] { 4, 5, 6 };
	/// <summary>
	/// Two entries, so storing the list's length gives 2.
	/// </summary>
	public System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string> { "a", "b" };
	/// <summary>
	/// A nested object reached through dotted member paths such as "inner.count" and "inner.Name".
	/// </summary>
	public CallInner inner = new CallInner();

	public void Pick(int value)
	{
		picked += "int " + value + ";";
	}

	public void Pick(float value)
	{
		// Invariant culture keeps the decimal point, so 2.5 is always written as "2.5" whatever
		// culture the process runs under.
		picked += "float " + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
	}

	public void Pick(string value)
	{
		picked += "string " + value + ";";
	}

	public void Pick(bool value)
	{
		picked += "bool " + value + ";";
	}

	public void Scale(float value)
	{
		// Takes only a float, so giving it an int parameter shows that the value is converted to
		// fit the single overload.
		picked += "scale " + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
	}

	public int Twice()
	{
		// Depends on count, so each object found by an actor gives its own result: 1 becomes 2 and
		// 2 becomes 4.
		return count * 2;
	}

	public void Fail()
	{
		// The exception message "broken" appears on its own line in the warning that the call node
		// logs.
		throw new InvalidOperationException("broken");
	}
}

public class CallInner
{
	/// <summary>
	/// Changed through the path "inner.count" and incremented by Add through "inner.Add".
	/// </summary>
	public int count = 0;
	/// <summary>
	/// A property, so the path "inner.Name" must be marked as one.
	/// </summary>
	public string Name { get; set; } = "";

	public void Add(int amount)
	{
		// Called through the member path "inner.Add", so the call travels from the component to
		// its nested object.
		count += amount;
	}
}

namespace Makinom.Tests
{
	// Schematic nodes that call out of the runtime: reflection calls and field changes on a
	// user's component, project plugins, web requests and the application's own calls.
	[Collection("Engine")]
	public class CallTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so this constructor runs before every test: it
		/// resets the engine and clears the statics that earlier tests may have filled.
		/// </summary>
		public CallTests()
		{
			EngineHost.Reset();
			CallTarget.lastStatic = "";
			CallTestPlugin.called = "";
			CallMembers.shared = null;
		}

		/// <summary>
		/// Strings go into the string value and everything else into the float value; for an Int
		/// parameter the node converts that float itself, which is how 2.9 reaches Pick(int) as 2.
		/// </summary>
		private static ExternalCallParameter Parameter(ExternalCallParameterType type, object value)
		{
			ExternalCallParameter parameter = new ExternalCallParameter();
			parameter.type = type;
			if(value is string)
			{
				parameter.stringValue = new SchematicString((string)value);
			}
			else
			{
				// Convert.ToSingle turns a null value into 0, so a Bool entry built here carries a
				// harmless float and gets its bool value set afterwards.
				parameter.floatValue = new SchematicFloat(Convert.ToSingle(value));
			}
			return parameter;
		}

		/// <summary>
		/// Builds one field change by the same rule as Parameter: the value's C# type picks the
		/// slot, and the declared type tells the node how to convert it.
		/// </summary>
		private static SchematicFieldChange Field(string name, bool isProperty, ExternalCallParameterType type, object value)
		{
			SchematicFieldChange field = new SchematicFieldChange();
			field.fieldName = name;
			field.isProperty = isProperty;
			field.type = type;
			if(value is string)
			{
				field.stringValue = new SchematicString((string)value);
			}
			else
			{
				field.floatValue = new SchematicFloat(Convert.ToSingle(value));
			}
			return field;
		}

		/// <summary>
		/// Builds a check that compares a field or property as a float with the given value.
		/// </summary>
		private static SchematicFieldCheck FieldCheck(string name, bool isProperty, float value)
		{
			SchematicFieldCheck check = new SchematicFieldCheck();
			check.fieldName = name;
			check.isProperty = isProperty;
			check.type = ExternalCallParameterType.Float;
			check.valueCheck = new SchematicValueCheck(value);
			return check;
		}

		[Fact]
		public void ReflectionNodesCallChangeAndCheckTheMachinesComponent()
		{
			// 0: wait a frame (the component is added to the machine object after the boot)
			WaitNode wait = new WaitNode();
			// The component is added only after Boot returns, so the chain must yield before the
			// first reflection node looks for it.
			wait.time = new SchematicFloat(0.01f);
			// 1: static CallTarget.Note("n", 3)
			CallFunctionNode note = new CallFunctionNode();
			note.isStatic = true;
			note.method.className = "CallTarget";
			note.method.functionName = "Note";
			note.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.String, "n"), Parameter(ExternalCallParameterType.Int, 3) };
			// 2: the machine object's CallTarget.Hit(4, 2.5)
			CallFunctionNode hit = new CallFunctionNode();
			hit.method.className = "CallTarget";
			hit.method.functionName = "Hit";
			hit.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.Int, 4), Parameter(ExternalCallParameterType.Float, 2.5f) };
			// 3: Hit(1, 1) == 11? success: 4, failed: end
			CheckFunctionNode check = new CheckFunctionNode();
			check.method.className = "CallTarget";
			check.method.functionName = "Hit";
			check.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.Int, 1), Parameter(ExternalCallParameterType.Float, 1) };
			// Hit returns the running total: 4 * 2.5 = 10 from the call before, plus 1 * 1 = 11
			// here, so the check equals 11 only when both calls reached the same component.
			check.method.check.type = ExternalCallParameterType.Int;
			check.method.check.valueCheck = new SchematicValueCheck(11);
			// A failed check ends the schematic, so the later assertions fail as well if the check
			// is false.
			check.nextFail = -1;
			// 4: label = "done", Speed = 2.5
			ChangeFieldsNode change = new ChangeFieldsNode();
			change.fields.className = "CallTarget";
			change.fields.field = new SchematicFieldChange[] {
				Field("label", false, ExternalCallParameterType.String, "done"),
				Field("Speed", true, ExternalCallParameterType.Float, 2.5f) };
			// 5: hits == 11 and Speed == 2.5? success: 6, failed: end
			CheckFieldsNode checkFields = new CheckFieldsNode();
			checkFields.fields.className = "CallTarget";
			// hits is 11 after the two calls, and Speed is 2.5 once the change node has run.
			checkFields.fields.field = new SchematicFieldCheck[] { FieldCheck("hits", false, 11), FieldCheck("Speed", true, 2.5f) };
			checkFields.nextFail = -1;
			// 6: the project's plugin 1 called with "ping"; success: 7, failed: end; 7: log "checked"
			CallPluginNode plugin = new CallPluginNode();
			plugin.pluginID = 1;
			plugin.info = new SchematicString("ping");
			plugin.nextFail = -1;
			PluginsSettings plugins = new PluginsSettings(null);
			PluginSetting setting = new PluginSetting("Test");
			setting.type = typeof(CallTestPlugin).ToString();
			// The type string is the full type name of the test plugin; the project setting is
			// built from that name.
			setting.EditorAutoSetup("settings");
			// Keeps the existing first entry so the new setting sits at index 1, the ID the plugin
			// node asks for.
			plugins.data = new PluginSetting[] { plugins.data[0], setting };
			MakinomSchematicAsset asset = TestHost.Schematic(wait, note, hit, check, change, checkFields, plugin, Log("checked"));
			// The component goes on the object that Boot returns, which is the machine object the
			// nodes use when no other object is chosen.
			TestHost.Boot(TestHost.Project(plugins), asset).gameObject.AddComponent<CallTarget>();

			// Finds the component just added, so the assertions read the same instance the nodes
			// changed.
			CallTarget target = UnityEngine.Object.FindObjectOfType<CallTarget>();
			Assert.True(TestHost.RunMachines(10));
			// Note("n", 3) left "n3", proving the static call passed both parameters in order.
			Assert.Equal("n3", CallTarget.lastStatic);
			Assert.Equal(11, target.hits);
			Assert.Equal("done", target.label);
			Assert.Equal(2.5f, target.Speed);
			// Exactly one plugin call with "ping", which answered true and let the chain reach the
			// log.
			Assert.Equal("ping;", CallTestPlugin.called);
			Assert.True(Logged("checked"));
		}

		[Fact]
		public void CallFunctionNodeCallsFoundActorsWithTimeBetweenWithoutWaiting()
		{
			// Both objects share the name "Target", so one actor finds both of them.
			CallTarget first = new GameObject("Target").AddComponent<CallTarget>();
			CallTarget second = new GameObject("Target").AddComponent<CallTarget>();
			// actor 0: all objects named 'Target', found at the start (the start schematic has no starter)
			SchematicActor actor = Actor(FindObjectType.Name, "Target", true);
			// 0: Hit(1, 1) on actor 0, 0.5 s between the objects, not waiting; 1: log
			CallFunctionNode hit = new CallFunctionNode();
			hit.method.className = "CallTarget";
			hit.method.functionName = "Hit";
			hit.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.Int, 1), Parameter(ExternalCallParameterType.Float, 1) };
			hit.usedObject.type = SchematicObjectType.Actor;
			// Half a second lies between the calls on the found objects; with waitBetween off, the
			// chain goes on at once while the later calls stay pending.
			hit.timeBetweenValue = new SchematicFloat(0.5f);
			hit.waitBetween = false;
			hit.next = 1;
			UnityConsoleNode log = Log("next");
			log.next = -1;
			// Built by hand rather than through TestHost.Schematic so the actor list can be set,
			// then serialized into an asset the same way.
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { actor };
			schematic.node = new BaseSchematicNode[] { hit, log };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));

			// The start schematic runs during the boot: the first object is hit at once, the
			// second not yet, and the log has already run.
			TestHost.Boot(null, asset);
			Assert.Equal(1, first.hits);
			Assert.Equal(0, second.hits);
			Assert.True(Logged("next"));
			// A quarter second in, the delay is still short of 0.5 s, so the second object is
			// untouched.
			EngineHost.Step(0.25f);
			Assert.Equal(0, second.hits);
			EngineHost.Step(0.25f);
			// After 0.25 + 0.25 = 0.5 s the delayed call lands on the second object.
			Assert.Equal(1, second.hits);
			// No machine is left running, even though the delayed call came after the schematic
			// had ended.
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		[Fact]
		public void StoreNodesPutAFieldAndAFunctionResultIntoVariables()
		{
			// Set before the boot so the static store node reads a known value.
			CallTarget.lastStatic = "static text";
			// 0: wait a frame (the component is added to the machine object after the boot)
			// 1: 'result' = Hit(2, 1.5) on the machine object
			StoreFunctionResultNode result = new StoreFunctionResultNode();
			result.variable = Variable("result");
			result.method.className = "CallTarget";
			result.method.functionName = "Hit";
			// Hit(2, 1.5) adds (int)3.0 = 3 to a fresh hits of 0 and returns 3, the value expected
			// in 'result'.
			result.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.Int, 2), Parameter(ExternalCallParameterType.Float, 1.5f) };
			// 2: 'text' = static CallTarget.lastStatic; 3: 'speed' = Speed; 4: 'facing' = facing (a rotation: its euler angles)
			StoreFieldNode text = new StoreFieldNode();
			text.variable = Variable("text");
			text.isStatic = true;
			text.field.className = "CallTarget";
			text.field.fieldName = "lastStatic";
			StoreFieldNode speed = new StoreFieldNode();
			speed.variable = Variable("speed");
			speed.field.className = "CallTarget";
			speed.field.fieldName = "Speed";
			speed.field.isProperty = true;
			StoreFieldNode facing = new StoreFieldNode();
			facing.variable = Variable("facing");
			facing.field.className = "CallTarget";
			facing.field.fieldName = "facing";
			// 5: 'void' = static Note("x", 1), which returns nothing: success: 6, failed: 7
			StoreFunctionResultNode none = new StoreFunctionResultNode();
			none.variable = Variable("void");
			none.isStatic = true;
			none.method.className = "CallTarget";
			none.method.functionName = "Note";
			none.method.parameter = new ExternalCallParameter[] {
				Parameter(ExternalCallParameterType.String, "x"), Parameter(ExternalCallParameterType.Int, 1) };
			BaseSchematicNode[] nodes = { Wait(0.01f), result, text, speed, facing, none, Log("stored"), Log("nothing to store") };
			for(int i = 0; i < nodes.Length; i++)
			{
				// Links each node to the one after it and ends the last one; the two lines below
				// then reroute the ends of the branches.
				nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
			}
			// The "stored" log ends the chain, so the success path of the void store never reaches
			// the "nothing to store" log.
			nodes[6].next = -1;
			// Note returns nothing, so the store node takes its failed branch to the last log.
			none.nextFail = 7;
			CallTarget target = TestHost.Boot(null, Linked(nodes)).gameObject.AddComponent<CallTarget>();
			// Set after the boot but before the machines step, so the nodes read these values and
			// not the defaults.
			target.Speed = 4.5f;
			target.facing = Quaternion.Euler(0, 90, 0);
			// Pre-filled so the assertion can show that the failed store leaves the old value in
			// place.
			Maki.Game.Variables.Set("void", "old");

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(3, Maki.Game.Variables.GetInt("result"));
			Assert.Equal("static text", Maki.Game.Variables.GetString("text"));
			Assert.Equal(4.5f, Maki.Game.Variables.GetFloat("speed"));
			// The rotation is stored as euler angles, so the y of Euler(0, 90, 0) comes back near
			// 90, compared to three decimals.
			Assert.Equal(90, Maki.Game.Variables.GetVector3("facing").y, 3);
			Assert.Equal("old", Maki.Game.Variables.GetString("void"));
			Assert.True(Logged("nothing to store"));
			Assert.False(Logged("stored"));
		}

		/// <summary>
		/// Builds an instance call on the machine object unless the caller then marks it static.
		/// </summary>
		private static CallFunctionNode Call(string className, string function, params ExternalCallParameter[] parameter)
		{
			CallFunctionNode node = new CallFunctionNode();
			node.method.className = className;
			node.method.functionName = function;
			node.method.parameter = parameter;
			return node;
		}

		/// <summary>
		/// Bool parameters need their own slot, so Parameter cannot build them; the cast reaches
		/// the plain value held in the bool's settings.
		/// </summary>
		private static ExternalCallParameter BoolParameter(bool value)
		{
			ExternalCallParameter parameter = new ExternalCallParameter();
			parameter.type = ExternalCallParameterType.Bool;
			parameter.boolValue = new SchematicBool();
			((SchematicBool_ValueType)parameter.boolValue.settings).value = value;
			return parameter;
		}

		private static StoreFieldNode Store(string key, string field, bool isProperty)
		{
			StoreFieldNode node = new StoreFieldNode();
			node.variable = Variable(key);
			node.field.className = "CallMembers";
			node.field.fieldName = field;
			node.field.isProperty = isProperty;
			// A failed read ends the schematic, so any failure leaves the final log unwritten; a
			// test may reroute this.
			node.nextFail = -1;
			return node;
		}

		// Whether the console holds a warning starting with the text.
		private static bool Warned(string start)
		{
			// Only warnings count, and the match is on the start of the text, so a message
			// followed by more lines, such as an exception message, still matches.
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.type == LogType.Warning && message.text.StartsWith(start))
				{
					return true;
				}
			}
			return false;
		}

		[Fact]
		public void CallFunctionNodePicksTheOverloadByTheParametersTypes()
		{
			// 1-4: Pick(int 2.9), Pick(float 2.5), Pick("a"), Pick(true); 5: Scale(float) given an int
			// 6: inner.Add(5) along the member path; 7: static Debug.Log("by name") (Unity's Debug, not the framework's)
			CallFunctionNode log = Call("Debug", "Log", Parameter(ExternalCallParameterType.String, "by name"));
			// Static, with only a class name, so the call resolves Debug by name among the loaded
			// types.
			log.isStatic = true;
			TestHost.Boot(null, TestHost.Schematic(Wait(0.01f),
				Call("CallMembers", "Pick", Parameter(ExternalCallParameterType.Int, 2.9f)),
				Call("CallMembers", "Pick", Parameter(ExternalCallParameterType.Float, 2.5f)),
				Call("CallMembers", "Pick", Parameter(ExternalCallParameterType.String, "a")),
				Call("CallMembers", "Pick", BoolParameter(true)),
				Call("CallMembers", "Scale", Parameter(ExternalCallParameterType.Int, 3)),
				Call("CallMembers", "inner.Add", Parameter(ExternalCallParameterType.Int, 5)),
				log)).gameObject.AddComponent<CallMembers>();

			CallMembers target = UnityEngine.Object.FindObjectOfType<CallMembers>();
			Assert.True(TestHost.RunMachines(10));
			// Each overload was picked by the parameter's declared type: the Int 2.9 reached
			// Pick(int) as 2, and Scale, which has only a float form, took 3 as a float.
			Assert.Equal("int 2;float 2.5;string a;bool True;scale 3;", target.picked);
			// Add(5) ran on the nested inner object, whose count started at 0.
			Assert.Equal(5, target.inner.count);
			Assert.True(Logged("by name"));
		}

		[Fact]
		public void ChangeFieldsNodeConvertsValuesToTheMembersTypesAndCheckFieldsNodeReadsThem()
		{
			// 1: a missing field (skipped), shape = 2, backShape = "round", active = true, inner.count = 7, inner.Name = "deep"
			ChangeFieldsNode change = new ChangeFieldsNode();
			change.fields.className = "CallMembers";
			change.fields.field = new SchematicFieldChange[] {
				Field("missing", false, ExternalCallParameterType.Int, 1),
				Field("shape", false, ExternalCallParameterType.Int, 2),
				Field("backShape", false, ExternalCallParameterType.String, "round"),
				Field("active", false, ExternalCallParameterType.Bool, null),
				Field("inner.count", false, ExternalCallParameterType.Int, 7),
				Field("inner.Name", true, ExternalCallParameterType.String, "deep") };
			// The fourth entry is the "active" change, which gets its real bool value here.
			change.fields.field[3].boolValue = new SchematicBool();
			((SchematicBool_ValueType)change.fields.field[3].boolValue.settings).value = true;
			// 2: shape == 2, active == true, inner.Name == "deep"? success: 3, failed: end
			CheckFieldsNode check = new CheckFieldsNode();
			check.fields.className = "CallMembers";
			SchematicFieldCheck active = new SchematicFieldCheck();
			active.fieldName = "active";
			active.type = ExternalCallParameterType.Bool;
			active.boolValue = new SchematicBool();
			((SchematicBool_ValueType)active.boolValue.settings).value = true;
			SchematicFieldCheck name = new SchematicFieldCheck();
			name.fieldName = "inner.Name";
			name.isProperty = true;
			name.type = ExternalCallParameterType.String;
			name.stringValue = new SchematicString("deep");
			// shape is compared as the float 2, which matches the enum value Star that the change
			// node wrote.
			check.fields.field = new SchematicFieldCheck[] { FieldCheck("shape", false, 2), active, name };
			check.nextFail = -1;
			// 4: static: shared.count = 4 (a path from a static field to an instance field)
			ChangeFieldsNode shared = new ChangeFieldsNode();
			shared.isStatic = true;
			shared.fields.className = "CallMembers";
			// The path starts at the static field shared and ends at an instance field, so the
			// node needs no target object.
			shared.fields.field = new SchematicFieldChange[] { Field("shared.count", false, ExternalCallParameterType.Int, 4) };
			TestHost.Boot(null, TestHost.Schematic(Wait(0.01f), change, check, shared, Log("checked"))).gameObject.AddComponent<CallMembers>();

			CallMembers target = UnityEngine.Object.FindObjectOfType<CallMembers>();
			// Set before the machines run so the static path has an instance to reach.
			CallMembers.shared = target;
			Assert.True(TestHost.RunMachines(10));
			// 4 came through the static path, since the instance path wrote only inner.count.
			Assert.Equal(4, target.count);
			Assert.Equal(CallShape.Star, target.shape);
			// The string "round" became Round even though the enum member is written with a
			// capital letter.
			Assert.Equal(CallShape.Round, target.backShape);
			Assert.True(target.active);
			Assert.Equal(7, target.inner.count);
			Assert.Equal("deep", target.inner.Name);
			// The missing field was logged, and the changes after it in the list still applied, as
			// the assertions above show.
			Assert.True(Logged("Field not found (CallMembers): missing"));
			Assert.True(Logged("checked"));
		}

		[Fact]
		public void ChangeFieldsNodeChangesEachObjectFoundByItsComponentsTypeName()
		{
			CallMembers first = new GameObject("First").AddComponent<CallMembers>();
			CallMembers second = new GameObject("Second").AddComponent<CallMembers>();
			// actor 0: all objects with a CallMembers component; 0: their count = 3
			SchematicActor actor = Actor(FindObjectType.Component, "CallMembers", true);
			ChangeFieldsNode change = new ChangeFieldsNode();
			change.fields.className = "CallMembers";
			change.fields.field = new SchematicFieldChange[] { Field("count", false, ExternalCallParameterType.Int, 3) };
			// Run once for each found object, so both counts become 3.
			change.usedObject.type = SchematicObjectType.Actor;
			change.next = -1;
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { actor };
			schematic.node = new BaseSchematicNode[] { change };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));

			TestHost.Boot(null, asset);
			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(3, first.count);
			Assert.Equal(3, second.count);
		}

		[Fact]
		public void StoreFieldNodeReadsArraysEnumsVectorsAndMemberPaths()
		{
			// values[1], the length of the names list, shape (an enum: its int), transform.position,
			// size (a Vector2), static shared.count (a path from a static field)
			StoreFieldNode entry = Store("entry", "values", false);
			// Reads one entry of the array: values[1] is 5.
			entry.field.isArray = true;
			entry.field.arrayIndex = new SchematicFloat(1);
			StoreFieldNode length = Store("length", "names", false);
			length.field.isArray = true;
			// Stores the size of the list instead of an entry, 2 for the default names.
			length.field.useArrayLength = true;
			// Starts at the static shared field and reads its count, 9 once shared points at the
			// target.
			StoreFieldNode shared = Store("shared", "shared.count", false);
			shared.isStatic = true;
			GameObject machine = TestHost.Boot(null, TestHost.Schematic(Wait(0.01f), entry, length,
				Store("shape", "shape", false), Store("position", "transform.position", true),
				Store("size", "size", false), shared, Log("stored"))).gameObject;
			CallMembers target = machine.AddComponent<CallMembers>();
			target.shape = CallShape.Round;
			target.size = new Vector2(1, 4);
			target.count = 9;
			CallMembers.shared = target;
			machine.transform.position = new Vector3(3, 2, 1);

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(5, Maki.Game.Variables.GetInt("entry"));
			Assert.Equal(2, Maki.Game.Variables.GetInt("length"));
			Assert.Equal(1, Maki.Game.Variables.GetInt("shape"));
			Assert.Equal(new Vector3(3, 2, 1), Maki.Game.Variables.GetVector3("position"));
			// A Vector2 is stored as a Vector3 with a z of 0.
			Assert.Equal(new Vector3(1, 4, 0), Maki.Game.Variables.GetVector3("size"));
			Assert.Equal(9, Maki.Game.Variables.GetInt("shared"));
			Assert.True(Logged("stored"));
		}

		[Fact]
		public void StoreNodesPutEachObjectsOwnValueIntoItsOwnObjectVariables()
		{
			ObjectVariablesComponent[] variables = new ObjectVariablesComponent[2];
			for(int i = 0; i < variables.Length; i++)
			{
				GameObject gameObject = new GameObject("Target");
				// The counts 1 and 2 let the assertions tell which object each value came from.
				gameObject.AddComponent<CallMembers>().count = i + 1;
				variables[i] = gameObject.AddComponent<ObjectVariablesComponent>();
				// Each object keeps its own variables, so a value written to one is not seen on
				// the other.
				variables[i].localVariables = true;
			}
			// actor 0: all objects named 'Target'; 0: their 'count' = count; 1: their 'twice' = Twice(),
			// each into the object variables of the object it was read from
			SchematicActor actor = Actor(FindObjectType.Name, "Target", true);
			StoreFieldNode count = Store("count", "count", false);
			StoreFunctionResultNode twice = new StoreFunctionResultNode();
			twice.variable = Variable("twice");
			twice.method.className = "CallMembers";
			twice.method.functionName = "Twice";
			twice.nextFail = -1;
			foreach(SchematicVariableSet variable in new SchematicVariableSet[] { count.variable, twice.variable })
			{
				// Both stores write to the object variables of the actor's objects, each into the
				// object that the value was read from.
				variable.origin = ListVariableOrigin.Object;
				variable.fromObject = new SchematicObjectSelection();
				variable.fromObject.type = SchematicObjectType.Actor;
			}
			count.usedObject.type = SchematicObjectType.Actor;
			twice.usedObject.type = SchematicObjectType.Actor;
			count.next = 1;
			twice.next = -1;
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { actor };
			schematic.node = new BaseSchematicNode[] { count, twice };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));

			TestHost.Boot(null, asset);
			Assert.True(TestHost.RunMachines(10));
			// The first object read count 1 and Twice 2, the second 2 and 4, so each value landed
			// on its own object.
			Assert.Equal(1, variables[0].Handler.GetInt("count"));
			Assert.Equal(2, variables[1].Handler.GetInt("count"));
			Assert.Equal(2, variables[0].Handler.GetInt("twice"));
			Assert.Equal(4, variables[1].Handler.GetInt("twice"));
		}

		[Fact]
		public void AnimationTemplateNodeCallsTheCustomAnimationsFunctionsWithTheirParameters()
		{
			// template 1: a custom animation of 0.5 s, played by Pick(true) and stopped by Pick(int 2.9)
			AnimationTemplatesSettings templates = new AnimationTemplatesSettings(null);
			AnimationTemplate template = new AnimationTemplate("Custom");
			template.useCustom = true;
			// The play node waits this long, so the stop node runs only after the duration has
			// passed.
			template.custom.duration = 0.5f;
			template.custom.playMethod.className = "CallMembers";
			template.custom.playMethod.functionName = "Pick";
			CallFunctionParameter playParameter = new CallFunctionParameter();
			playParameter.type = ExternalCallParameterType.Bool;
			playParameter.boolValue = new BoolValue(true);
			template.custom.playMethod.parameter = new CallFunctionParameter[] { playParameter };
			template.custom.stopMethod.className = "CallMembers";
			template.custom.stopMethod.functionName = "Pick";
			CallFunctionParameter stopParameter = new CallFunctionParameter();
			stopParameter.type = ExternalCallParameterType.Int;
			stopParameter.floatValue = new FloatValue(2.9f);
			template.custom.stopMethod.parameter = new CallFunctionParameter[] { stopParameter };
			// Keeps the default first template so the new one sits at index 1, the ID both nodes
			// use.
			templates.data = new AnimationTemplate[] { templates.data[0], template };
			// 1: play template 1 on the machine object, waiting for it; 2: stop it
			AnimationTemplateNode play = new AnimationTemplateNode();
			play.tempalteID = 1;
			play.wait = true;
			AnimationTemplateNode stop = new AnimationTemplateNode();
			stop.tempalteID = 1;
			stop.play = false;
			CallMembers target = TestHost.Boot(TestHost.Project(templates), TestHost.Schematic(Wait(0.01f), play, stop))
				.gameObject.AddComponent<CallMembers>();

			// Ten steps in, only the play function has run while the play node waits.
			TestHost.Step(10);
			Assert.Equal("bool True;", target.picked);
			Assert.True(TestHost.RunMachines(60));
			// Once the wait is over the stop function ran with the Int 2.9, converted to 2 as it
			// was for the call node.
			Assert.Equal("bool True;int 2;", target.picked);
		}

		[Fact]
		public void ReflectionNodesWarnAndGoOnOrTakeTheFailedBranchWhenAClassMemberIsMissing()
		{
			// 1: a missing class, 2: a missing function, 3: a throwing function: each warns and goes on
			// 4: check of a missing function, 5: check of a missing field, 6: store of a missing field:
			// each fails to the next; 7: log
			CheckFunctionNode checkFunction = new CheckFunctionNode();
			checkFunction.method.className = "CallMembers";
			checkFunction.method.functionName = "Missing";
			CheckFieldsNode checkFields = new CheckFieldsNode();
			checkFields.fields.className = "CallMembers";
			checkFields.fields.field = new SchematicFieldCheck[] { FieldCheck("missing", false, 0) };
			// Three plain calls come first, each warning and going on; then come three nodes with
			// failed branches.
			BaseSchematicNode[] nodes = { Wait(0.01f), Call("NoSuchClass", "Run"), Call("CallMembers", "Missing"),
				Call("CallMembers", "Fail"), checkFunction, checkFields, Store("stored", "missing", false), Log("all failed") };
			for(int i = 0; i < nodes.Length; i++)
			{
				nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
			}
			// The check and store nodes get their failed branch to the next node and an empty
			// success branch, so the final log is reached only if all three fail in turn.
			for(int i = 4; i < 7; i++)
			{
				((BaseSchematicCheckNode)nodes[i]).nextFail = i + 1;
				nodes[i].next = -1;
			}
			TestHost.Boot(null, Linked(nodes)).gameObject.AddComponent<CallMembers>();

			Assert.True(TestHost.RunMachines(10));
			// The class lookup failed before any function lookup.
			Assert.True(Logged("Component type not found: NoSuchClass"));
			Assert.True(Logged("Function not found (CallMembers): CallMembers.Missing()"));
			// The thrown message follows the warning's first line after a line break.
			Assert.True(Warned("Calling function failed (CallMembers): Fail\nbroken"));
			Assert.True(Logged("Field not found (CallMembers): missing"));
			Assert.True(Logged("all failed"));
		}

		/// <summary>
		/// Builds a variable target with just its key; other settings, such as origin, keep their
		/// defaults unless a test changes them.
		/// </summary>
		private static SchematicVariableSet Variable(string key)
		{
			SchematicVariableSet variable = new SchematicVariableSet();
			variable.key = new SchematicString(key);
			return variable;
		}

		// Steps frames (letting the requests' background tasks run) until no machine runs.
		private static bool RunWeb()
		{
			// Caps the wait at 1000 frames; the short sleeps give the requests' background work
			// real time to finish between frames.
			for(int i = 0; i < 1000; i++)
			{
				EngineHost.Step(TestHost.FRAME);
				if(Maki.MachineHandler.Count == 0)
				{
					return true;
				}
				Thread.Sleep(5);
			}
			return false;
		}

		// A server on a free loopback port answering each request with the body for its path
		// (404 and "no" where there is none) until it is stopped.
		internal static HttpListener Serve(Func<string, byte[]> body, out string server)
		{
			// Binding to port 0 lets the system pick a free port, which is read and released for
			// the HTTP listener to bind straight after.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = "http://127.0.0.1:" + port + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(server);
			listener.Start();
			// Serves requests one by one on a background thread, passing the absolute path of each
			// URL to the body function.
			Thread thread = new Thread(() =>
			{
				try
				{
					while(listener.IsListening)
					{
						// Blocks until a request arrives; once the listener is stopped this
						// throws, which ends the loop through the catch below.
						HttpListenerContext context = listener.GetContext();
						byte[] found = body(context.Request.Url.AbsolutePath);
						// A null body means no such path: the status is 404, and "no" is sent so
						// the client still receives a body.
						context.Response.StatusCode = found != null ? 200 : 404;
						byte[] data = found != null ? found : Encoding.UTF8.GetBytes("no");
						context.Response.OutputStream.Write(data, 0, data.Length);
						context.Response.Close();
					}
				}
				catch(Exception)
				{
					// the listener was stopped
				}
			});
			// A background thread cannot keep the test process alive if the listener is never
			// stopped.
			thread.IsBackground = true;
			thread.Start();
			return listener;
		}

		[Fact]
		public void WebNodesFetchAFileAndALoopbackServer()
		{
			// A unique file name under the temp folder, so concurrent runs cannot clash; the file
			// is deleted in the finally block.
			string path = Path.Combine(Path.GetTempPath(), "j17-web-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(path, "from file");
			string file = new Uri(path).AbsoluteUri;
			int served = 0;
			string server;
			// Counts the requests that reach the server, and answers "/missing" with a 404.
			HttpListener listener = Serve(url => { served++; return url == "/missing" ? null : Encoding.UTF8.GetBytes("served " + url); }, out server);
			try
			{
				// 0: web request text of the file into 'a'; 1: WWW text of /www into 'b'
				StoreWebRequestTextNode request = new StoreWebRequestTextNode();
				request.variable = Variable("a");
				request.url = new SchematicString(file);
				request.nextFail = -1;
				StoreWWWTextNode www = new StoreWWWTextNode();
				www.variable = Variable("b");
				www.url = new SchematicString(server + "www");
				www.nextFail = -1;
				// 2: web request call of /call; 3: WWW call of the file
				WebRequestCallNode call = new WebRequestCallNode();
				call.url = new SchematicString(server + "call");
				call.nextFail = -1;
				WWWCallNode wwwCall = new WWWCallNode();
				wwwCall.url = new SchematicString(file);
				wwwCall.nextFail = -1;
				// 4: web request text of /missing (404): success: 5 (log "succeeded"), failed: 6 (log "failed")
				StoreWebRequestTextNode missing = new StoreWebRequestTextNode();
				missing.variable = Variable("c");
				missing.url = new SchematicString(server + "missing");
				BaseSchematicNode[] nodes = { request, www, call, wwwCall, missing, Log("succeeded"), Log("failed") };
				for(int i = 0; i < nodes.Length; i++)
				{
					nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
				}
				nodes[5].next = -1;
				// The 404 sends the missing request down its failed branch to the "failed" log.
				missing.nextFail = 6;
				Schematic schematic = new Schematic();
				schematic.node = nodes;
				MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
				asset.SetData(schematic.GetData().GetDataFile("schematic", false));
				TestHost.Boot(null, asset);

				Assert.True(RunWeb());
				Assert.Equal("from file", Maki.Game.Variables.GetString("a"));
				Assert.Equal("served /www", Maki.Game.Variables.GetString("b"));
				// The 404 body "no" is still written into 'c', even though the node takes its
				// failed branch.
				Assert.Equal("no", Maki.Game.Variables.GetString("c"));
				// /www, /call and /missing reached the server; the two file URLs did not.
				Assert.Equal(3, served);
				Assert.True(Logged("failed"));
				Assert.False(Logged("succeeded"));
			}
			finally
			{
				// Stopping the listener ends the serving thread, whose blocking wait then throws.
				listener.Stop();
				listener.Close();
				File.Delete(path);
			}
		}

		private static byte[] Png(Color color)
		{
			// A 2 by 2 texture of one color, so any pixel read gives that color.
			Texture2D texture = new Texture2D(2, 2);
			texture.SetPixels(new Color[] { color, color, color, color });
			texture.Apply();
			return texture.EncodeToPNG();
		}

		[Fact]
		public void WebTextureNodesDownloadIntoTheSchematicsTextureThatANodeThenShows()
		{
			string path = Path.Combine(Path.GetTempPath(), "red-" + Guid.NewGuid().ToString("N") + ".png");
			File.WriteAllBytes(path, Png(Color.red));
			byte[] blue = Png(Color.blue);
			string server;
			// Only /blue.png is served; the other paths get a 404.
			HttpListener listener = Serve(url => url == "/blue.png" ? blue : null, out server);
			try
			{
				// 1: web request texture of the red file into texture 0, its progress into 'progress'
				StoreWebRequestTextureNode red = new StoreWebRequestTextureNode();
				red.url = new SchematicString(new Uri(path).AbsoluteUri);
				red.storeProgress = true;
				red.progressVariable = Variable("progress");
				// 2: WWW texture of /blue.png added to texture 0
				StoreWWWTextureNode add = new StoreWWWTextureNode();
				add.url = new SchematicString(server + "blue.png");
				// Adds to the existing texture entry instead of replacing it, so the entry holds
				// the red and then the blue.
				add.addTexture = true;
				// 3, 4: texture 0 (its textures in sequence) on the machine object's renderer, then its child's
				MaterialTextureNode show = new MaterialTextureNode();
				show.texture.textureID = 1;
				MaterialTextureNode showBack = new MaterialTextureNode();
				showBack.texture.textureID = 1;
				// The second show node targets the child named "Back" of the machine object.
				showBack.usedObject.childName = "Back";
				// 5: WWW texture of /missing.png: success: 6, failed: 7
				StoreWWWTextureNode missing = new StoreWWWTextureNode();
				missing.url = new SchematicString(server + "missing.png");
				BaseSchematicNode[] nodes = { Wait(0.01f), red, add, show, showBack, missing, Log("succeeded"), Log("failed") };
				for(int i = 0; i < nodes.Length; i++)
				{
					nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
				}
				nodes[6].next = -1;
				// The two successful downloads fail to the "failed" log too, so a broken download
				// also shows up in the log assertions.
				red.nextFail = 7;
				add.nextFail = 7;
				missing.nextFail = 7;
				Schematic schematic = new Schematic();
				schematic.node = nodes;
				// The schematic's own texture list, with one entry for the download nodes to fill.
				schematic.texture = new SchematicTexture[] { new SchematicTexture() };
				MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
				asset.SetData(schematic.GetData().GetDataFile("schematic", false));
				GameObject machine = TestHost.Boot(null, asset).gameObject;
				Renderer front = machine.AddComponent<MeshRenderer>();
				// Added after the boot, but before the machines step, so the show nodes find both
				// renderers.
				GameObject back = new GameObject("Back");
				back.transform.SetParent(machine.transform);
				Renderer backRenderer = back.AddComponent<MeshRenderer>();

				Assert.True(RunWeb());
				Texture2D shown = (Texture2D)front.material.mainTexture;
				// The downloaded texture is named after the file without its extension.
				Assert.Equal(Path.GetFileNameWithoutExtension(path), shown.name);
				Assert.Equal(Color.red, shown.GetPixel(1, 1));
				// The two show nodes took the entry's textures in turn: the front got the red one
				// and the child the added blue one.
				Assert.Equal(Color.blue, ((Texture2D)backRenderer.material.mainTexture).GetPixel(0, 0));
				// Progress reaches 1 when the download is complete.
				Assert.Equal(1f, Maki.Game.Variables.GetFloat("progress"));
				Assert.True(Logged("failed"));
				Assert.False(Logged("succeeded"));
			}
			finally
			{
				listener.Stop();
				listener.Close();
				File.Delete(path);
			}
		}

		[Fact]
		public void ApplicationNodesCollectGarbageUnloadAssetsAndCancelAQuit()
		{
			// the player asked to quit (Unity's part); the start schematic cleans up and stays
			Application.Quit();
			// A count from before the boot; a higher count afterwards shows that the garbage
			// collection node forced a full collection.
			int collections = GC.CollectionCount(GC.MaxGeneration);
			TestHost.Boot(null, TestHost.Schematic(new GarbageCollectionNode(), new UnloadUnusedAssetsNode(), new CancelQuitApplicationNode(), Log("staying")));

			Assert.True(TestHost.RunMachines(10));
			Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);
			Assert.False(Application.QuitRequested);
			Assert.True(Logged("staying"));
		}

		[Fact]
		public void ApplicationNodesReachTheApplication()
		{
			// 0: target frame rate 30.7 (an int: 30); 1: is it 30? success: 2, failed: end
			ChangeTargetFrameRateNode rate = new ChangeTargetFrameRateNode();
			// The target frame rate is an int, so 30.7 is stored as 30, and the check for 30 below
			// succeeds.
			rate.frameRate = new SchematicFloat(30.7f);
			CheckTargetFrameRateNode check = new CheckTargetFrameRateNode();
			check.check = new SchematicValueCheck(30);
			check.nextFail = -1;
			// 2: open a URL; 3: a screenshot at twice the screen size; 4, 5: the page's function and
			// script; 6: quit; 7: log (never reached)
			OpenURLNode open = new OpenURLNode();
			open.url = new SchematicString("https://example.invalid/help");
			CaptureScreenshotNode shot = new CaptureScreenshotNode();
			// A path relative to the persistent data folder, under which the screenshot is saved.
			shot.filename = new SchematicString("j17/shot.png");
			shot.supersize = true;
			// Size 2 with supersize on doubles the screen's resolution.
			shot.size = new SchematicFloat(2);
			ExternalCallNode call = new ExternalCallNode();
			call.functionName = new SchematicString("score");
			// Parameter's rule passes "n" as a string and 3 as an Int, which the recorded call
			// keeps as the int 3.
			call.parameter = new ExternalCallParameter[] { Parameter(ExternalCallParameterType.String, "n"), Parameter(ExternalCallParameterType.Int, 3) };
			ExternalEvalNode eval = new ExternalEvalNode();
			eval.script = new SchematicString("done()");
			// The quit node ends the chain, so the log after it never runs.
			TestHost.Boot(null, TestHost.Schematic(rate, check, open, shot, call, eval, new QuitApplicationNode(), Log("after quit")));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(new string[] { "https://example.invalid/help" }, Application.OpenedURLs);
			KeyValuePair<string, object[]> page = Assert.Single(Application.ExternalCalls);
			Assert.Equal("score", page.Key);
			Assert.Equal(new object[] { "n", 3 }, page.Value);
			Assert.Equal(new string[] { "done()" }, Application.ExternalEvals);
			string path = Assert.Single(EngineHost.CapturedScreenshots);
			Assert.Equal(Path.Combine(Application.persistentDataPath, "j17/shot.png"), path);
			byte[] png = File.ReadAllBytes(path);
			// In a PNG, bytes 16 to 19 hold the image width as a big-endian number, which should
			// be twice the screen width.
			Assert.Equal(Screen.width * 2, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
			Assert.True(Application.QuitRequested);
			Assert.False(Logged("after quit"));
		}
	}
}
