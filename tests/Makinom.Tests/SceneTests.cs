/*
 * Tests the engine's scene, object and physics handling through schematics built in code. Each
 * test sets up nodes and settings, boots a project through TestHost with one schematic, then
 * advances frames with Step, StepUntil or RunMachines and checks positions, rotations, variables,
 * pooled instances, the active scene or console messages. Every test runs in the shared "Engine"
 * collection and starts from EngineHost.Reset, so engine state from one test doesn't reach the
 * next. Objects a schematic finds by child name are created after Boot as children of the starter.
 * The timings in the assertions imply 60 steps per simulated second.
 */
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Scenes and objects: the player spawned at spawn points and carried through scene changes,
	// pooled prefabs, movement, grids and the game object nodes, each started by a schematic.
	[Collection("Engine")]
	public class SceneTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so this reset runs before every test in the
		/// class.
		/// </summary>
		public SceneTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Puts a spawn point with the given scene ID at a world position in whatever scene is
		/// current. Called inside a RegisterScene callback, the point only exists once that scene
		/// has loaded; called directly, it exists at once.
		/// </summary>
		private static SpawnPoint Spawn(int id, Vector3 position)
		{
			GameObject point = new GameObject("Spawn " + id);
			point.transform.position = position;
			SpawnPoint spawn = point.AddComponent<SpawnPoint>();
			spawn.sceneID = id;
			return spawn;
		}

		/// <summary>
		/// Spawn point 3 exists from the start, but point 7 is only created by Level 2's callback.
		/// The first spawn can therefore only use point 3, and the load can only use point 7.
		/// </summary>
		[Fact]
		public void PlayerSpawnsAtItsPointAndArrivesAtTheTargetPointOfTheLoadedScene()
		{
			// The hero prefab is registered as a resource and set as the player prefab. The cast
			// assumes the player prefab's source is a reference asset source.
			GameObject hero = EngineHost.CreatePrefab("Hero");
			Resources.Register("Hero", hero);
			GameSettings game = new GameSettings(null);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = hero;
			SceneManager.RegisterScene("Level 2", () => Spawn(7, new Vector3(0, 0, 9)));
			Spawn(3, new Vector3(5, 0, 0));

			// The nodes run in list order: spawn the player, log, then load Level 2 and place the
			// player at spawn ID 7.
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.targetType = SpawnTarget.SpawnPoint;
			spawn.spawnID = 3;
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "spawned";
			LoadSceneNode load = new LoadSceneNode();
			load.useFadeIn = false;
			load.target[0].sceneName = new SchematicString("Level 2");
			load.target[0].positionType = SceneTargetType.SpawnID;
			load.target[0].spawnID = new SchematicFloat(7);
			TestHost.Boot(TestHost.Project(game), TestHost.Schematic(spawn, log, load));

			// Two frames let the spawn and log nodes run. The player stands exactly on point 3 at
			// (5, 0, 0), which shows no ground drop or offset was applied.
			TestHost.Step(2);
			Assert.Contains(Debug.Messages, m => m.text == "spawned");
			Assert.Equal(new Vector3(5, 0, 0), Maki.Game.Player.GameObject.transform.position);

			// The load, including any fade-out, has to finish within the 120-frame limit. After
			// it, the same player lookup returns an object at point 7's (0, 0, 9) in the now
			// active Level 2.
			Assert.True(TestHost.RunMachines(120));
			Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
			Assert.Equal(new Vector3(0, 0, 9), Maki.Game.Player.GameObject.transform.position);
		}

		/// <summary>
		/// The pool and the auto machine are built in the Main scene's load callback. The pool
		/// therefore exists before the machine plays its schematic on Start.
		/// </summary>
		[Fact]
		public void PoolHandsItsInstanceToSpawnPrefabAndTakesItBackOnDestroyPrefab()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			// With a start size of 1 the pool makes one inactive coin up front. This lets the test
			// tell reuse apart from a fresh instance.
			PoolsSettings pools = new PoolsSettings(null);
			pools.data[0].startSize = 1;
			((ReferenceAssetSource<GameObject>)pools.data[0].prefab.settings).asset = coin;
			// Spawns at (1, 2, 3). The wait node keeps its defaults, and destroy-prefab then
			// returns the spawned coin.
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(new Vector3(1, 2, 3));
			WaitNode wait = new WaitNode();
			DestroyPrefabNode destroy = new DestroyPrefabNode();
			// as in Unity, the first scene holds the starter, its load builds the pools, and an
			// auto machine of the scene plays on Start
			SceneManager.RegisterScene("Main", () =>
			{
				TestHost.Boot(TestHost.Project(pools));
				AutoMachineComponent machine = new GameObject("Machine").AddComponent<AutoMachineComponent>();
				machine.startSetting.isStart = true;
				machine.assetSetting.schematicAsset = TestHost.WithPrefab(coin, spawn, wait, destroy);
			});
			SceneManager.LoadScene("Main");

			// One frame in there is exactly one object named Coin. It is active and at (1, 2, 3),
			// so the spawn handed out the pooled instance instead of making a second one.
			TestHost.Step(1);
			GameObject[] coins = Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Coin")).ToArray();
			Assert.Single(coins);
			Assert.True(coins[0].activeSelf);
			Assert.Equal(new Vector3(1, 2, 3), coins[0].transform.position);

			// After the destroy node, Unity's overloaded != still finds the object alive, but it
			// is inactive. Destroying a pooled prefab gives it back to the pool without destroying
			// it.
			Assert.True(TestHost.RunMachines(120));
			Assert.True(coins[0] != null);
			Assert.False(coins[0].activeSelf);
		}

		/// <summary>
		/// Three nodes run in turn on the starter: a one-second move to x 6 that waits, a
		/// half-second turn toward (6, 0, 10) that waits, and one frame of a move node.
		/// </summary>
		[Fact]
		public void ChangePositionRotateToAndMoveReachTheirTargetsOverTheirTime()
		{
			// A stop distance of 0 makes the move end exactly on (6, 0, 0) rather than short of
			// it.
			ChangePositionNode change = new ChangePositionNode();
			change.position = new SchematicVector3(new Vector3(6, 0, 0));
			change.move = true;
			change.timeValue = new SchematicFloat(1);
			change.stopDistanceValue = new SchematicFloat(0);
			change.wait = true;
			// Seen from (6, 0, 0), the look target (6, 0, 10) lies straight along +z, so the turn
			// ends at yaw 0.
			RotateToNode rotate = new RotateToNode();
			rotate.position = new SchematicVector3(new Vector3(6, 0, 10));
			rotate.fade = true;
			rotate.timeValue = new SchematicFloat(0.5f);
			rotate.wait = true;
			// and a move node that steps the object one frame's way along -z at speed 6
			MoveNode move = new MoveNode();
			move.change = new SchematicVector3(new Vector3(0, 0, -1));
			move.speed = new SchematicFloat(6);
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(change, rotate, move));
			Transform mover = starter.transform;
			// The starter starts at yaw 90, facing +x. The rotate node must therefore turn it by
			// 90 degrees.
			mover.eulerAngles = new Vector3(0, 90, 0);

			// 30 frames is half of the one-second move, so x is about 3 of the 6 units.
			TestHost.Step(30);
			Assert.InRange(mover.position.x, 2.5f, 3.5f);
			// After 75 frames the move has ended on exactly (6, 0, 0). The 0.5-second turn is
			// still partway, so yaw lies strictly between 90 and 0.
			TestHost.Step(45);
			Assert.Equal(new Vector3(6, 0, 0), mover.position);
			Assert.InRange(mover.eulerAngles.y, 1f, 89f);
			Assert.True(TestHost.RunMachines(60));
			// DeltaAngle is used because a finished turn may report eulerAngles.y as 359.x instead
			// of 0.
			Assert.InRange(Mathf.DeltaAngle(mover.eulerAngles.y, 0), -0.5f, 0.5f);
			// The move node moved for a single frame: speed 6 × 1/60 s along −z gives −0.1.
			Assert.Equal(-0.1f, mover.position.z, 3);
		}

		/// <summary>
		/// Builds a change-position node that moves to position over time seconds and holds the
		/// schematic until it arrives. Callers then set speed, stop distance, local space or
		/// objects on the result.
		/// </summary>
		private static ChangePositionNode MoveTo(Vector3 position, float time)
		{
			ChangePositionNode change = new ChangePositionNode();
			change.position = new SchematicVector3(position);
			change.move = true;
			change.timeValue = new SchematicFloat(time);
			change.wait = true;
			return change;
		}

		// the way covered (of 1) a quarter, half and three quarters into the time
		[Theory]
		[InlineData(EaseType.Linear, 0.25f, 0.5f, 0.75f)]
		[InlineData(EaseType.EaseInQuad, 0.0625f, 0.25f, 0.5625f)]
		[InlineData(EaseType.EaseOutQuad, 0.4375f, 0.75f, 0.9375f)]
		[InlineData(EaseType.EaseInOutQuad, 0.125f, 0.5f, 0.875f)]
		[InlineData(EaseType.EaseInCubic, 0.015625f, 0.125f, 0.421875f)]
		[InlineData(EaseType.EaseOutCubic, 0.578125f, 0.875f, 0.984375f)]
		[InlineData(EaseType.EaseInOutCubic, 0.0625f, 0.5f, 0.9375f)]
		[InlineData(EaseType.EaseInQuart, 0.00390625f, 0.0625f, 0.31640625f)]
		[InlineData(EaseType.EaseOutQuart, 0.68359375f, 0.9375f, 0.99609375f)]
		[InlineData(EaseType.EaseInOutQuart, 0.03125f, 0.5f, 0.96875f)]
		[InlineData(EaseType.EaseInQuint, 0.0009765625f, 0.03125f, 0.2373047f)]
		[InlineData(EaseType.EaseOutQuint, 0.7626953f, 0.96875f, 0.9990234f)]
		[InlineData(EaseType.EaseInOutQuint, 0.015625f, 0.5f, 0.984375f)]
		[InlineData(EaseType.EaseInSine, 0.0761205f, 0.2928932f, 0.6173166f)]
		[InlineData(EaseType.EaseOutSine, 0.3826834f, 0.7071068f, 0.9238795f)]
		[InlineData(EaseType.EaseInOutSine, 0.1464466f, 0.5f, 0.8535534f)]
		[InlineData(EaseType.EaseInExpo, 0.0055243f, 0.03125f, 0.1767767f)]
		[InlineData(EaseType.EaseOutExpo, 0.8232233f, 0.96875f, 0.9944757f)]
		[InlineData(EaseType.EaseInOutExpo, 0.015625f, 0.5f, 0.984375f)]
		[InlineData(EaseType.EaseInCirc, 0.0317542f, 0.1339746f, 0.3385622f)]
		[InlineData(EaseType.EaseOutCirc, 0.6614378f, 0.8660254f, 0.9682458f)]
		[InlineData(EaseType.EaseInOutCirc, 0.0669873f, 0.5f, 0.9330127f)]
		public void ChangePositionOverTimeFollowsItsInterpolationCurve(EaseType ease, float quarter, float half, float threeQuarters)
		{
			// The object travels from x 0 to x 10 in one second. At each quarter second, x should
			// be 10 × the curve value: for EaseInQuad at half time this is 10 × 0.5² = 2.5.
			ChangePositionNode change = MoveTo(new Vector3(10, 0, 0), 1);
			change.interpolation = ease;
			// Boot, Project, Schematic and Log come from the static import of TestHost. The
			// starter itself is the moved object.
			Transform mover = Boot(Project(), Schematic(change, Log("arrived"))).transform;

			foreach(float part in new[] { quarter, half, threeQuarters })
			{
				// 15 frames is a quarter of the one-second time, so the three checks fall at 0.25,
				// 0.5 and 0.75.
				Step(15);
				Assert.Equal(10 * part, mover.position.x, 0.01f);
			}
			// After 45 frames the move still has 15 frames left, so the log after it can't have
			// run yet. The 17-frame limit covers those 15 with two frames spare.
			Assert.False(Logged("arrived"));
			Assert.True(RunMachines(17));
			Assert.True(Logged("arrived"));
			Assert.Equal(new Vector3(10, 0, 0), mover.position);
		}

		// by speed the object covers speed units a second and halts at the stop distance before the
		// target, not one step past it
		[Fact]
		public void ChangePositionBySpeedReachesTheStopDistanceAtItsSpeedWithoutOvershooting()
		{
			// With a stop distance of 1, the stop point for a target at x 6.95 is x 5.95.
			ChangePositionNode change = MoveTo(new Vector3(6.95f, 0, 0), 0);
			change.useSpeed = true;
			change.speedValue = new SchematicFloat(5);
			change.stopDistanceValue = new SchematicFloat(1);
			change.stopAtTarget = true;
			Transform mover = Boot(Project(), Schematic(change, Log("arrived"))).transform;

			// The time is 0, so only the speed applies: 5 units per second × 36 frames (0.6 s)
			// gives x 3.
			Step(36);
			Assert.Equal(3, mover.position.x, 0.01f);
			// Counts frames one at a time until the arrival log. Every frame must stay at or below
			// 5.95 (plus float slack), so the object may never step past the stop point.
			int frames = 36;
			for(; frames < 100 && !Logged("arrived"); frames++)
			{
				Step(1);
				Assert.True(mover.position.x <= 5.95f + 0.0001f);
			}
			// 5.95 units at 5 per second take 1.19 s, or 71.4 frames. Arrival and its log
			// therefore land in frames 72 to 74, exactly on 5.95.
			Assert.InRange(frames, 72, 74);
			Assert.Equal(5.95f, mover.position.x, 0.0001f);
		}

		// a local target position and a local move change follow the object's rotation; facing turns
		// the object toward its target or its world move, whose length is clamped to the speed;
		// without wait the schematic goes on at once
		[Fact]
		public void LocalTargetsAndMovesFollowTheObjectsRotationAndFaceDirectionTurnsItToTheWay()
		{
			// The local target (4, 0, 0) is taken in the object's space. At yaw 90, local +x
			// points to world −z, so the world target is (0, 0, −4). With wait off, the log runs
			// at once.
			ChangePositionNode change = MoveTo(new Vector3(4, 0, 0), 1);
			change.localPosition = new LocalSpace(true);
			change.faceDirection = true;
			change.wait = false;
			// This move is one frame along local +z at speed 6. After the earlier turn to yaw 180,
			// that is world −z.
			MoveNode local = new MoveNode();
			local.change = new SchematicVector3(new Vector3(0, 0, 1));
			local.speed = new SchematicFloat(6);
			local.localSpace = true;
			// This move is one frame along world (1, 0, 1) at speed 6, with facing on, so the
			// object turns toward that direction.
			MoveNode world = new MoveNode();
			world.change = new SchematicVector3(new Vector3(1, 0, 1));
			world.speed = new SchematicFloat(6);
			world.faceDirection = true;
			GameStarter starter = Boot(Project(), Schematic(Wait(0), change, Log("moving"), Wait(1.2f), local, Log("local"), Wait(0.1f), world));
			Transform mover = starter.transform;
			// The rotation is set after Boot but before the first step, so the local target
			// resolves from yaw 90.
			mover.eulerAngles = new Vector3(0, 90, 0);

			// Wait(0) uses one frame, so 31 frames is half of the one-second move: (0, 0, −2).
			// Facing the way to (0, 0, −4) turns the object to yaw 180.
			Step(31);
			Assert.True(Logged("moving"));
			Assert.True(Vector3.Distance(new Vector3(0, 0, -2), mover.position) < 0.05f);
			Assert.Equal(180, mover.eulerAngles.y, 0.01f);
			StepUntil("local", 90);
			// After the move ends at (0, 0, −4), one frame at speed 6 along local +z (world −z)
			// adds −0.1.
			Assert.True(Vector3.Distance(new Vector3(0, 0, -4.1f), mover.position) < 0.001f);
			Assert.True(RunMachines(10));
			// The world change (1, 0, 1) is clamped to the frame's 6 × 1/60 = 0.1. That gives
			// 0.1/√2 ≈ 0.0707 on x and on z, so z goes from −4.1 to −4.0293. Facing turns the
			// object to yaw 45.
			Assert.True(Vector3.Distance(new Vector3(0.0707f, 0, -4.0293f), mover.position) < 0.001f);
			Assert.Equal(45, mover.eulerAngles.y, 0.01f);
		}

		// by speed the object follows its target object as it moves on (or goes where the target
		// was at the start); over a time it stops its stop distance short of the target
		[Theory]
		[InlineData(true, 3, 0)]
		[InlineData(false, 0, 3)]
		public void ChangePositionBySpeedFollowsAMovingTargetAndATimedMoveStopsShortByItsStopDistance(bool follow, float caughtX, float caughtZ)
		{
			// The moved object is the child Mover and the target is the child Target, both found
			// by name under the starter. With a time of 0 the speed of 6 decides the pace.
			ChangePositionNode chase = MoveTo(Vector3.zero, 0);
			chase.usedObject.childName = "Mover";
			chase.toObject = true;
			chase.usedObject2 = new SchematicObjectSelection();
			chase.usedObject2.childName = "Target";
			chase.useSpeed = true;
			chase.speedValue = new SchematicFloat(6);
			chase.stopAtTarget = true;
			chase.followPosition = follow;
			// A half-second move of the same Mover toward (10, 0, 0) with a stop distance of 2. It
			// ends 2 units short of the target along the line it moves on.
			ChangePositionNode timed = MoveTo(new Vector3(10, 0, 0), 0.5f);
			timed.usedObject.childName = "Mover";
			timed.stopDistanceValue = new SchematicFloat(2);
			GameStarter starter = Boot(Project(), Schematic(Wait(0), chase, Log("caught"), timed));
			// Mover and Target are made after Boot so the Wait(0) frame can pass before the chase
			// looks them up. Both start at the starter's origin, and the target is then moved to
			// (0, 0, 3).
			Transform mover = new GameObject("Mover").transform;
			mover.SetParent(starter.transform);
			Transform target = new GameObject("Target").transform;
			target.SetParent(starter.transform);
			target.position = new Vector3(0, 0, 3);

			// One wait frame plus 19 frames at 6 per second cover about 1.9 of the 3 units toward
			// (0, 0, 3).
			Step(20);
			Assert.InRange(mover.position.z, 1.5f, 2.5f);
			// The target jumps to (3, 0, 0). When following, the mover turns to the new place;
			// otherwise it keeps heading for (0, 0, 3), which is where the target was when the
			// move began.
			target.position = new Vector3(3, 0, 0);
			StepUntil("caught", 60);
			Vector3 caught = new Vector3(caughtX, 0, caughtZ);
			Assert.True(Vector3.Distance(caught, mover.position) < 0.001f);
			Assert.True(RunMachines(45));
			// MoveTowards from (10, 0, 0) back toward the caught point by 2 gives the stop place.
			// For the following case that is (8, 0, 0).
			Assert.True(Vector3.Distance(Vector3.MoveTowards(new Vector3(10, 0, 0), caught, 2), mover.position) < 0.001f);
		}

		// by speed the object follows the center of several targets as they move on
		[Fact]
		public void ChangePositionBySpeedFollowsTheMovingCenterOfItsTargets()
		{
			// No child name is set for the moved object, so the starter itself moves. The target
			// is every object the schematic's actor finds.
			ChangePositionNode chase = MoveTo(Vector3.zero, 0);
			chase.toObject = true;
			chase.usedObject2 = new SchematicObjectSelection();
			chase.usedObject2.type = SchematicObjectType.Actor;
			chase.useCenter = true;
			chase.useSpeed = true;
			chase.speedValue = new SchematicFloat(6);
			chase.stopAtTarget = true;
			chase.followPosition = true;
			// The next index 1 links the chase to the log node placed after it in the node array.
			chase.next = 1;
			// The schematic is assembled by hand so an actor can be set. The actor finds objects
			// named Post, and the asset is filled from the schematic's serialized data file.
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Name, "Post", true) };
			schematic.node = new BaseSchematicNode[] { chase, Log("caught") };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			// The two posts start with their centre at (0, 0, 3).
			Transform first = new GameObject("Post").transform;
			first.position = new Vector3(-1, 0, 3);
			Transform second = new GameObject("Post").transform;
			second.position = new Vector3(1, 0, 3);
			Transform mover = Boot(Project(), asset).transform;

			Step(20);
			// After 20 frames both posts move, and their centre becomes (3, 0, 0). The chase,
			// still following, must end exactly there.
			first.position = new Vector3(2, 0, 0);
			second.position = new Vector3(4, 0, 0);
			StepUntil("caught", 60);
			Assert.True(Vector3.Distance(new Vector3(3, 0, 0), mover.position) < 0.001f);
		}

		// a move by speed that can't go on (no character controller to move it) ends after its secure
		// time; a move into a local direction goes on at its speed for its time
		[Fact]
		public void SecureMoveEndsABlockedSpeedMoveAndMoveDirectionGoesOnForItsTime()
		{
			// The move is set to go through a CharacterController, but the starter has none. The
			// object can't move, and the secure time of 0.5 s must end the node instead.
			ChangePositionNode blocked = MoveTo(new Vector3(5, 0, 0), 0);
			blocked.componentSettings = new MoveComponentSettings(MoveComponentType.CharacterController);
			blocked.useSpeed = true;
			blocked.speedValue = new SchematicFloat(5);
			blocked.secureMove = true;
			blocked.secureTimeValue = new SchematicFloat(0.5f);
			// Moves along local (0, 0, 2) at speed 4 for 0.5 s and waits for the end.
			MoveDirectionNode direction = new MoveDirectionNode();
			direction.direction = new SchematicVector3(new Vector3(0, 0, 2));
			direction.speedValue = new SchematicFloat(4);
			direction.timeValue = new SchematicFloat(0.5f);
			direction.wait = true;
			Transform mover = Boot(Project(), Schematic(Wait(0), blocked, Log("gave up"), direction, Log("done"))).transform;
			// At yaw 90 the local +z direction points along world +x.
			mover.eulerAngles = new Vector3(0, 90, 0);

			// 20 frames is less than the 0.5-second secure time, so the blocked move hasn't given
			// up yet. 20 more frames pass it.
			Step(20);
			Assert.False(Logged("gave up"));
			StepUntil("gave up", 20);
			// The blocked move never changed the position.
			Assert.Equal(Vector3.zero, mover.position);
			StepUntil("done", 40);
			// 4 × 0.5 gives 2 units along world +x, which matches speed × time. The 0.07 tolerance
			// is about one frame's step of 4/60.
			Assert.Equal(2, mover.position.x, 0.07f);
			Assert.Equal(0, mover.position.z, 0.001f);
		}

		// the scale and rotation fades ease by their own interpolation: a quarter and half way in,
		// out-quad scaling is 7/16 and 3/4 of the way, in-out-quad turning 1/8 and 1/2
		[Fact]
		public void ChangeScaleAndRotateToFadeAlongTheirInterpolations()
		{
			// Scales from 1 to 3 over one second with out-quad. No wait is set, so the rotate node
			// starts in the same frame.
			ChangeScaleNode scale = new ChangeScaleNode();
			scale.scale = new SchematicVector3(new Vector3(3, 3, 3));
			scale.fade = true;
			scale.timeValue = new SchematicFloat(1);
			scale.interpolation = EaseType.EaseOutQuad;
			// Turns to face (10, 0, 0), which means yaw 90, over one second with in-out-quad.
			RotateToNode rotate = new RotateToNode();
			rotate.position = new SchematicVector3(new Vector3(10, 0, 0));
			rotate.fade = true;
			rotate.timeValue = new SchematicFloat(1);
			rotate.interpolation = EaseType.EaseInOutQuad;
			Transform faded = Boot(Project(), Schematic(scale, rotate)).transform;

			// A quarter second in: scale 1 + 2 × 7/16 = 1.875 and yaw 90 × 1/8 = 11.25.
			Step(15);
			Assert.Equal(1.875f, faded.localScale.x, 0.01f);
			Assert.Equal(11.25f, faded.eulerAngles.y, 0.05f);
			// Half way: scale 1 + 2 × 3/4 = 2.5 and yaw 90 × 1/2 = 45.
			Step(15);
			Assert.Equal(2.5f, faded.localScale.x, 0.01f);
			Assert.Equal(45, faded.eulerAngles.y, 0.05f);
		}

		// a target object's offset is taken in its local space when set so, else in world space
		[Theory]
		[InlineData(true, 45)]
		[InlineData(false, 0)]
		public void RotateToFacesTheTargetObjectWithItsOffset(bool local, float yaw)
		{
			// The turn has no fade, so one pass through the node sets the rotation.
			RotateToNode rotate = new RotateToNode();
			rotate.rotationTarget = RotateToType.GameObject;
			rotate.usedObject2 = new SchematicObjectSelection();
			rotate.usedObject2.childName = "Target";
			rotate.localSpace = new LocalSpace(local);
			rotate.offset = new Vector3(0, 0, 5);
			GameStarter starter = Boot(Project(), Schematic(Wait(0), rotate));
			Transform target = new GameObject("Target").transform;
			target.SetParent(starter.transform);
			// The target at (0, 0, 5) faces +x. In its local space the offset (0, 0, 5) becomes
			// world (5, 0, 0), giving (5, 0, 5) and yaw 45. In world space it gives (0, 0, 10) and
			// yaw 0.
			target.position = new Vector3(0, 0, 5);
			target.eulerAngles = new Vector3(0, 90, 0);

			Assert.True(RunMachines(10));
			Assert.Equal(yaw, starter.transform.eulerAngles.y, 0.01f);
		}

		// the mouse, above the screen's middle, points the camera's ray up to the wall ahead: the
		// object looks up at the place hit (the ray's slope is tan(30°) / 2 with a 60° view) with the
		// target offset added
		[Fact]
		public void RotateToLooksAtTheScenePointUnderTheMouse()
		{
			// In an 800 × 600 screen, the mouse at (400, 450) is 150 pixels above the centre. That
			// is half of the 300-pixel half height, which is where the ray's slope of tan(30°)/2
			// comes from.
			Screen.SetResolution(800, 600, false);
			GameObject cameraObject = new GameObject("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>().fieldOfView = 60;
			GameObject wall = new GameObject("Wall");
			// The wall is a unit box scaled to a depth of 1 and centred at z 10, so its near face,
			// which the ray hits, is at z 9.5.
			wall.transform.position = new Vector3(0, 0, 10);
			wall.transform.localScale = new Vector3(40, 40, 1);
			wall.AddComponent<BoxCollider>();
			RotateToNode rotate = new RotateToNode();
			rotate.rotationTarget = RotateToType.MousePosition;
			// A zero mouse offset leaves the screen point as it is. The target offset (3, 0, 0)
			// moves the hit point sideways before the turret looks at it.
			rotate.mouseOffset = new SchematicVector3(Vector3.zero);
			rotate.mouseTargetOffset = new SchematicVector3(new Vector3(3, 0, 0));
			Input.SetMousePosition(new Vector3(400, 450, 0));
			Transform turret = Boot(Project(), Schematic(Wait(0), rotate)).transform;

			Assert.True(RunMachines(10));
			// Both camera and turret stand at the origin. The look direction is therefore the hit
			// point (0, 9.5·tan30°/2, 9.5) plus the offset (3, 0, 0).
			Vector3 look = Quaternion.LookRotation(new Vector3(3, 9.5f * Mathf.Tan(30 * Mathf.Deg2Rad) / 2, 9.5f)).eulerAngles;
			Assert.Equal(0, Mathf.DeltaAngle(look.x, turret.eulerAngles.x), 0.05f);
			Assert.Equal(0, Mathf.DeltaAngle(look.y, turret.eulerAngles.y), 0.05f);
		}

		// of several objects each starts its move the time between after the one before, and the
		// wait lasts until the last one's move has ended
		[Fact]
		public void ChangePositionMovesSeveralObjectsTheTimeBetweenApartAndWaitsForTheLast()
		{
			// Both crates are named Crate so the actor finds them. The first is at the origin and
			// the second at (2, 0, 0).
			Transform first = new GameObject("Crate").transform;
			Transform second = new GameObject("Crate").transform;
			second.position = new Vector3(2, 0, 0);
			// Each crate moves by local (0, 0, 4) in 0.5 s. The time between of 0.5 s means the
			// second only starts when the first has arrived.
			ChangePositionNode change = MoveTo(new Vector3(0, 0, 4), 0.5f);
			change.usedObject.type = SchematicObjectType.Actor;
			change.localPosition = new LocalSpace(true);
			change.timeBetweenValue = new SchematicFloat(0.5f);
			change.next = 1;
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Name, "Crate", true) };
			schematic.node = new BaseSchematicNode[] { change, Log("all moved") };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			Boot(Project(), asset);

			// At 31 frames the first crate has ended its 30-frame move. The second has just begun,
			// so its z is still near 0.
			Step(31);
			Assert.Equal(new Vector3(0, 0, 4), first.position);
			Assert.InRange(second.position.z, 0, 0.2f);
			Assert.False(Logged("all moved"));
			// The wait holds the log until the second crate's move ends, about one second after
			// the start.
			Assert.True(RunMachines(40));
			Assert.True(Logged("all moved"));
			Assert.Equal(new Vector3(2, 0, 4), second.position);
		}

		/// <summary>
		/// Builds a light-intensity node of the given fade type that goes to 3 with in-quad easing
		/// and waits. The flash, blink and stop tests share these settings.
		/// </summary>
		private static ChangeLightFloatNode Intensity(FadeType type)
		{
			ChangeLightFloatNode node = new ChangeLightFloatNode();
			node.fadeType = type;
			node.fadeSettings = new SchematicFadeFloatSettings();
			node.fadeSettings.endValue = new SchematicFloat(3);
			node.fadeSettings.interpolation = EaseType.EaseInQuad;
			node.wait = true;
			return node;
		}

		// a flash goes to its end value in half its time and back in the other half, easing both
		// ways; a blink flashes on until stopped, where the value stays
		[Fact]
		public void FlashEasesToItsValueAndBackInItsTimeAndABlinkRepeatsUntilStopped()
		{
			// The blink doesn't wait, so the schematic moves on to the 1.25-second wait while the
			// blink keeps running.
			ChangeLightFloatNode blink = Intensity(FadeType.Blink);
			blink.wait = false;
			GameStarter starter = Boot(Project(), Schematic(Wait(0), Intensity(FadeType.Flash), Log("flashed"),
				blink, Wait(1.25f), Intensity(FadeType.Stop), Log("stopped")));
			// The Light is added after Boot, before any step. The flash starts from intensity 1.
			Light light = starter.gameObject.AddComponent<Light>();
			light.intensity = 1;

			// The first frame uses up Wait(0).
			Step(1);
			// The readings a quarter second apart, 1.5, 3, 2.5 and 1, match a flash of one second.
			// It rises for half a second, reaching 1 + 2 × 0.5² = 1.5 at its middle, and falls for
			// half a second, reaching 3 − 2 × 0.5² = 2.5 at its middle.
			foreach(float value in new[] { 1.5f, 3, 2.5f, 1 })
			{
				Step(15);
				Assert.Equal(value, light.intensity, 0.07f);
			}
			StepUntil("flashed", 5);
			// The stop comes 1.25 s into the blink, a quarter into its second one-second cycle.
			// The intensity there is the same 1.5 as the flash's first reading.
			StepUntil("stopped", 90);
			Assert.Equal(1.5f, light.intensity, 0.07f);
			float stopped = light.intensity;
			// After the stop node, ten more frames leave the intensity exactly where it was.
			Step(10);
			Assert.Equal(stopped, light.intensity);
		}

		/// <summary>
		/// Builds a rotation change that fades over 0.5 s and waits. interpolate and set decide
		/// whether the vector is an angle, a rate or a target rotation.
		/// </summary>
		private static ChangeRotationNode Turn(Vector3 rotation, bool interpolate, bool set)
		{
			ChangeRotationNode turn = new ChangeRotationNode();
			turn.rotation = new SchematicVector3(rotation);
			turn.fade = true;
			turn.timeValue = new SchematicFloat(0.5f);
			turn.wait = true;
			turn.interpolate = interpolate;
			turn.setRotation = set;
			return turn;
		}

		// interpolated, the rotation is the angle turned in the time; otherwise it's turned per
		// second; a set rotation is reached the shorter way round
		[Fact]
		public void ChangeRotationTurnsByItsAngleOrAtItsRateAndToASetRotationTheShortWay()
		{
			Transform turner = Boot(Project(), Schematic(Wait(0),
				Turn(new Vector3(0, 90, 0), true, false), Wait(0.1f), Log("by angle"), Wait(0),
				Turn(new Vector3(0, 90, 0), false, false), Wait(0.1f), Log("by rate"), Wait(0),
				Turn(new Vector3(0, -90, 0), true, true), Wait(0.1f), Log("set"))).transform;

			// Interpolated, 90 degrees is the whole turn over the half second, ending at yaw 90.
			StepUntil("by angle", 50);
			Assert.Equal(90, turner.eulerAngles.y, 0.01f);
			// As a rate of 90 per second for 0.5 s, it turns a further 45 to reach 135. The
			// tolerance of 1.6 allows one frame's 1.5 degrees.
			StepUntil("by rate", 50);
			Assert.Equal(135, turner.eulerAngles.y, 1.6f);
			float start = turner.eulerAngles.y;
			// The set rotation −90 equals 270. From 135 the short way is +135 rather than −225, so
			// yaw must rise during the first 15 frames.
			Step(15);
			Assert.InRange(turner.eulerAngles.y, start + 30, start + 90);
			StepUntil("set", 50);
			Assert.Equal(270, turner.eulerAngles.y, 0.01f);
		}

		[Fact]
		public void NavMeshDestinationSendsTheAgentToItsTarget()
		{
			// The 0.1-second wait lets the NavMeshAgent added after Boot exist before the
			// destination node looks for it.
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.1f);
			NavMeshDestinationNode destination = new NavMeshDestinationNode();
			destination.position = new SchematicVector3(new Vector3(0, 0, 4));
			destination.setSpeed = true;
			destination.speed = new SchematicFloat(2);
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(wait, destination));
			UnityEngine.AI.NavMeshAgent agent = starter.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();

			// 60 frames is the 0.1 s wait plus about 0.9 s at speed 2, roughly 1.8 units. The
			// destination must be set to (0, 0, 4).
			TestHost.Step(60);
			Assert.Equal(new Vector3(0, 0, 4), agent.destination);
			Assert.InRange(starter.transform.position.z, 1f, 3.5f);
			// 150 frames in total, 2.5 s, is more than the 2 s the four units take at speed 2.
			TestHost.Step(90);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 4), starter.transform.position) < 0.01f);
		}

		/// <summary>
		/// Builds a grid index for cell x of the grid stored under the key board.
		/// </summary>
		private static SchematicGridIndex Cell(int x)
		{
			SchematicGridIndex cell = new SchematicGridIndex();
			cell.gridKey = new SchematicString("board");
			cell.index = new SchematicVector3(new Vector3(x, 0, 0));
			return cell;
		}

		[Fact]
		public void ObjectSetIntoAGridCellIsSwappedToAnotherAndLeavesTheFirstEmpty()
		{
			// A 3 × 1 × 1 grid stored under board. The set, swap and empty-check nodes all address
			// it by that key.
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(3, 1, 1));
			// Sets the starter into cell 0. The swap with cell 2 then moves it there, and the
			// empty check on cell 0 decides whether the log runs.
			SetGridCellNode set = new SetGridCellNode();
			set.gridIndex = Cell(0);
			SwapGridCellNode swap = new SwapGridCellNode();
			swap.gridIndex = Cell(0);
			swap.gridIndex2 = Cell(2);
			IsGridCellEmptyNode empty = new IsGridCellEmptyNode();
			empty.gridIndex = Cell(0);
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "first cell empty";
			MakinomSchematicAsset asset = TestHost.Schematic(create, set, swap, empty, log);
			GameStarter starter = TestHost.Boot(TestHost.Project(), asset);

			Assert.True(TestHost.RunMachines(60));
			GameObjectGrid grid = Maki.Game.GetGrid("board");
			// The starter now sits in cell 2. Its world position is that cell's Position taken
			// through the grid object's transform.
			Assert.Same(starter.gameObject, grid.Get(2, 0, 0).GameObject);
			Assert.Equal(grid.GameObject.transform.TransformPoint(grid.Get(2, 0, 0).Position), starter.transform.position);
			// The log only runs when the empty check passed, so its message shows cell 0 was left
			// empty.
			Assert.Contains(Debug.Messages, m => m.text == "first cell empty");
		}

		[Fact]
		public void RaycastNodeHitsTheWallAheadAndStoresItsDistance()
		{
			// A unit box centred at z 5 has its near face at z 4.5.
			GameObject wall = new GameObject("Wall");
			wall.transform.position = new Vector3(0, 0, 5);
			wall.AddComponent<BoxCollider>();
			// An empty object selection makes the ray start from the starter at the origin. The
			// hit distance is stored in the global float variable distance.
			RaycastNode raycast = new RaycastNode();
			raycast.usedObject = new SchematicObjectSelection();
			raycast.storeVariables.storeDistance = true;
			raycast.storeVariables.distanceKey = new SchematicString("distance");
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "hit";
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(raycast, log));

			Assert.True(TestHost.RunMachines(10));
			Assert.Contains(Debug.Messages, m => m.text == "hit");
			// 4.5 is the distance from the origin to the wall's near face.
			Assert.Equal(4.5f, Maki.Game.Variables.GetFloat("distance"), 3);
		}

		[Fact]
		public void SpawnedPrefabIsDeactivatedAndThenDestroyedByTheObjectNodes()
		{
			GameObject box = EngineHost.CreatePrefab("Box");
			Resources.Register("Box", box);
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			// The activate node on the spawned prefab keeps its default settings. The assertion
			// after the first wait expects those to deactivate it.
			ActivateObjectNode activate = new ActivateObjectNode();
			activate.usedObject.type = SchematicObjectType.Prefab;
			WaitNode wait2 = new WaitNode();
			wait2.time = new SchematicFloat(0.5f);
			DestroyObjectNode destroy = new DestroyObjectNode();
			// Both object nodes select the prefab type, so they act on the instance the spawn node
			// made.
			destroy.usedObject.type = SchematicObjectType.Prefab;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(box, spawn, wait, activate, wait2, destroy));

			TestHost.Step(1);
			// After one frame exactly one spawned-prefab component exists, and it is active.
			GameObject spawned = Object.FindObjectsOfType<SpawnedPrefabObject>().Single().gameObject;
			Assert.True(spawned.activeSelf);
			// 45 frames passes the 0.5-second wait, so the object is inactive but not destroyed.
			TestHost.Step(45);
			Assert.True(spawned != null);
			Assert.False(spawned.activeSelf);
			Assert.True(TestHost.RunMachines(60));
			// Unity destroys objects at the end of the frame, so one more step is needed before
			// the object compares equal to null.
			TestHost.Step(1);
			Assert.True(spawned == null);
		}

		/// <summary>
		/// Registers a Hero prefab and returns game settings whose player prefab is that hero. Many
		/// player tests reuse it.
		/// </summary>
		private static GameSettings HeroGame()
		{
			GameObject hero = EngineHost.CreatePrefab("Hero");
			Resources.Register("Hero", hero);
			GameSettings game = new GameSettings(null);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = hero;
			return game;
		}

		/// <summary>
		/// Builds a player spawn at a fixed world position, with no spawn point needed.
		/// </summary>
		private static SpawnPlayerNode SpawnAt(Vector3 position)
		{
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(position);
			return spawn;
		}

		/// <summary>
		/// The hero is spawned at (5, 0, 0), a Knight prefab is spawned at the origin, and the
		/// Knight is made the player in the hero's place.
		/// </summary>
		[Fact]
		public void SetPlayerTakesTheOldPlayersPlaceAndDestroyPlayerRemovesIt()
		{
			GameSettings game = HeroGame();
			GameObject knight = EngineHost.CreatePrefab("Knight");
			Resources.Register("Knight", knight);
			SpawnPrefabNode prefab = new SpawnPrefabNode();
			prefab.targetType = SpawnTarget.Position;
			prefab.position = new SchematicVector3(Vector3.zero);
			SetPlayerNode set = new SetPlayerNode();
			// Prefab type selects the Knight just spawned. destroyOld removes the hero, and
			// usePosition moves the Knight to where the hero stood.
			set.usedObject.type = SchematicObjectType.Prefab;
			set.destroyOld = true;
			set.usePosition = true;
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			TestHost.Boot(TestHost.Project(game), TestHost.WithPrefab(knight, SpawnAt(new Vector3(5, 0, 0)), prefab, set, wait, new DestroyPlayerNode()));

			// After two frames the player is the Knight at the hero's (5, 0, 0), and no object
			// named Hero is left.
			TestHost.Step(2);
			GameObject player = Maki.Game.Player.GameObject;
			Assert.StartsWith("Knight", player.name);
			Assert.Equal(new Vector3(5, 0, 0), player.transform.position);
			Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("Hero"));
			// DestroyPlayerNode removes the Knight after the half-second wait. The extra frame
			// lets Unity's end-of-frame destroy happen.
			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(1);
			Assert.True(player == null);
		}

		[Fact]
		public void StoredSceneIsLoadedBackWithThePlayerWhereItStood()
		{
			GameSettings game = HeroGame();
			SceneManager.RegisterScene("Cave", () => Spawn(1, new Vector3(0, 0, 9)));
			// The store node runs while Town is active and the player stands at (3, 0, 2). The
			// stored origin of the second load goes back to that place.
			StoreSceneNode store = new StoreSceneNode();
			LoadSceneNode cave = new LoadSceneNode();
			cave.useFadeIn = false;
			cave.useFadeOut = false;
			cave.target[0].sceneName = new SchematicString("Cave");
			cave.target[0].positionType = SceneTargetType.SpawnID;
			cave.target[0].spawnID = new SchematicFloat(1);
			LoadSceneNode back = new LoadSceneNode();
			back.origin = SceneOrigin.Stored;
			back.useFadeIn = false;
			back.useFadeOut = false;
			// Town is loaded before Boot, so it is the scene the store node records.
			SceneManager.RegisterScene("Town", () => new GameObject("Town Hall"));
			SceneManager.LoadScene("Town");
			TestHost.Boot(TestHost.Project(game),
				TestHost.Schematic(SpawnAt(new Vector3(3, 0, 2)), store, cave, Log("in cave"), back));

			Assert.True(TestHost.RunMachines(120));
			Assert.True(Logged("in cave"));
			Assert.Equal("Town", SceneManager.GetActiveScene().name);
			// After the round trip through Cave, Town is active again and the player is back at
			// (3, 0, 2), not at Cave's spawn point.
			Assert.Equal(new Vector3(3, 0, 2), Maki.Game.Player.GameObject.transform.position);
		}

		/// <summary>
		/// Builds a load of the named scene without fade-out, fade-in or a position target. The
		/// player's placement is left to other settings.
		/// </summary>
		private static LoadSceneNode LoadPlain(string scene)
		{
			LoadSceneNode load = new LoadSceneNode();
			load.useFadeIn = false;
			load.useFadeOut = false;
			load.target[0].sceneName = new SchematicString(scene);
			load.target[0].positionType = SceneTargetType.None;
			return load;
		}

		// of several target scenes one is chosen at random and loaded, the others not
		[Fact]
		public void LoadSceneNodeLoadsOneOfItsTargetScenesAtRandom()
		{
			int north = 0;
			int south = 0;
			// Ten runs with seeds 1 to 10. Each run resets the engine, registers both scenes again
			// and loads through a node with two targets.
			for(int seed = 1; seed <= 10; seed++)
			{
				EngineHost.Reset();
				Random.InitState(seed);
				// Each scene's callback adds one to its counter, so the counters record how often
				// each scene was loaded.
				SceneManager.RegisterScene("North", () => north++);
				SceneManager.RegisterScene("South", () => south++);
				LoadSceneNode load = LoadPlain("North");
				SchematicSceneTarget other = new SchematicSceneTarget();
				other.sceneName = new SchematicString("South");
				other.positionType = SceneTargetType.None;
				// The node gets two targets: the North target built by LoadPlain and the South one
				// made here.
				load.target = new SchematicSceneTarget[] { load.target[0], other };
				TestHost.Boot(TestHost.Project(), TestHost.Schematic(load));
				Assert.True(TestHost.RunMachines(60));
				// The total must equal the seed after every run, which means each run loaded
				// exactly one scene.
				Assert.Equal(seed, north + south);
			}
			// Over the ten seeds, each scene must have been picked at least once.
			Assert.True(north > 0 && south > 0);
		}

		[Fact]
		public void PoolWithItsOwnSceneCheckIsBuiltOnlyWhenItsSceneLoads()
		{
			GameObject gem = EngineHost.CreatePrefab("Gem");
			Resources.Register("Gem", gem);
			PoolsSettings pools = new PoolsSettings(null);
			// The pool's own scene check includes only Arena. Its two start instances should only
			// be made when Arena loads.
			pools.data[0].startSize = 2;
			((ReferenceAssetSource<GameObject>)pools.data[0].prefab.settings).asset = gem;
			pools.data[0].ownSceneCheck = true;
			pools.data[0].sceneCheck = new PoolingSceneCheck();
			pools.data[0].sceneCheck.inclusion = InclusionType.Include;
			pools.data[0].sceneCheck.sceneName = new string[] { "Arena" };
			SceneManager.RegisterScene("Lobby", () => { });
			SceneManager.RegisterScene("Arena", () => { });
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			TestHost.Boot(TestHost.Project(pools), TestHost.Schematic(LoadPlain("Lobby"), wait, LoadPlain("Arena")));

			// After 10 frames Lobby is active and the half-second wait is still running, so Arena
			// hasn't loaded and the gem isn't pooled.
			TestHost.Step(10);
			Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
			Assert.False(Maki.Pooling.IsPooled(gem));
			Assert.True(TestHost.RunMachines(120));
			Assert.Equal("Arena", SceneManager.GetActiveScene().name);
			Assert.True(Maki.Pooling.IsPooled(gem));
			// Once Arena has loaded, Get hands out an active instance that the pool still counts
			// as its own.
			GameObject pooled = Maki.Pooling.Get(gem, Vector3.zero, Vector3.zero);
			Assert.True(pooled.activeSelf);
			Assert.True(Maki.Pooling.IsPooled(gem, pooled));
		}

		/// <summary>
		/// Builds a prefab spawn at the origin. The pool tests spawn coins through it one after
		/// another.
		/// </summary>
		private static SpawnPrefabNode SpawnCoin()
		{
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			return spawn;
		}

		// the pool starts with one instance; a second coin while it's out is made anew and kept by
		// the pool only if it can grow, and the returned instance is handed out again
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PoolHandsOutItsStartInstanceAgainAndKeepsAGrownOneOnlyIfItCanGrow(bool canGrow)
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			PoolsSettings pools = new PoolsSettings(null);
			pools.data[0].startSize = 1;
			pools.data[0].canGrow = canGrow;
			((ReferenceAssetSource<GameObject>)pools.data[0].prefab.settings).asset = coin;
			// Booting inside Main's callback builds the pool during the load, before the auto
			// machine starts on Start.
			SceneManager.RegisterScene("Main", () =>
			{
				TestHost.Boot(TestHost.Project(pools));
				AutoMachineComponent machine = new GameObject("Machine").AddComponent<AutoMachineComponent>();
				machine.startSetting.isStart = true;
				machine.assetSetting.schematicAsset = TestHost.WithPrefab(coin,
					SpawnCoin(), SpawnCoin(), Log("two"), Wait(0.1f), new DestroyPrefabNode(), SpawnCoin());
			});
			SceneManager.LoadScene("Main");
			// Right after LoadScene, the one start instance is already an inactive root object of
			// Main.
			GameObject pooled = SceneManager.GetActiveScene().GetRootGameObjects().Single(g => g.name.StartsWith("Coin"));
			Assert.False(pooled.activeSelf);

			// The first spawn takes the start instance and the second has to make a new coin. Both
			// are active when "two" is logged.
			StepUntil("two", 10);
			GameObject grown = Object.FindObjectsOfType<GameObject>().Single(g => g.name.StartsWith("Coin") && g != pooled);
			Assert.True(pooled.activeSelf && grown.activeSelf);
			// The destroy node and one more spawn follow. The start instance is handed out again
			// and is active.
			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(1);
			Assert.True(pooled.activeSelf);
			// A pool that can grow keeps the extra coin, inactive. A pool that can't grow lets it
			// be destroyed, which the extra frame for Unity's destroy makes visible.
			Assert.Equal(canGrow, grown != null);
			Assert.False(canGrow && grown.activeSelf);
		}

		[Fact]
		public void GeneralSceneCheckKeepsPoolsOutOfAnExcludedSceneUnlessTheirOwnCheckLetsThemIn()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			GameObject gem = EngineHost.CreatePrefab("Gem");
			Resources.Register("Coin", coin);
			Resources.Register("Gem", gem);
			PoolsSettings pools = new PoolsSettings(null);
			// The general scene check names Arena with its default inclusion, which this test
			// expects to keep pools out of Arena.
			pools.sceneCheck.sceneName = new string[] { "Arena" };
			pools.data = new PoolSetting[] { new PoolSetting("Coins"), new PoolSetting("Gems") };
			((ReferenceAssetSource<GameObject>)pools.data[0].prefab.settings).asset = coin;
			((ReferenceAssetSource<GameObject>)pools.data[1].prefab.settings).asset = gem;
			// The Gems pool overrides the general check with its own check that includes Arena.
			pools.data[1].ownSceneCheck = true;
			pools.data[1].sceneCheck = new PoolingSceneCheck();
			pools.data[1].sceneCheck.inclusion = InclusionType.Include;
			pools.data[1].sceneCheck.sceneName = new string[] { "Arena" };
			SceneManager.RegisterScene("Arena", () => { });
			TestHost.Boot(TestHost.Project(pools), TestHost.Schematic(LoadPlain("Arena")));

			Assert.True(TestHost.RunMachines(30));
			Assert.Equal("Arena", SceneManager.GetActiveScene().name);
			// Coins follow the general check and aren't built in Arena. Gems are built because of
			// their own check.
			Assert.False(Maki.Pooling.IsPooled(coin));
			Assert.True(Maki.Pooling.IsPooled(gem));
		}

		/// <summary>
		/// Builds a plain load whose target places the player at a position with a rotation and
		/// scale.
		/// </summary>
		private static LoadSceneNode LoadAt(string scene, Vector3 position, Vector3 rotation, Vector3 scale)
		{
			LoadSceneNode load = LoadPlain(scene);
			load.target[0].positionType = SceneTargetType.Position;
			load.target[0].position = new SchematicVector3(position);
			load.target[0].rotation = new SchematicVector3(rotation);
			load.target[0].scale = new SchematicVector3(scale);
			return load;
		}

		/// <summary>
		/// Builds a plain load whose target places the player at the spawn point with the given ID
		/// in the loaded scene.
		/// </summary>
		private static LoadSceneNode LoadAtSpawnID(string scene, int id)
		{
			LoadSceneNode load = LoadPlain(scene);
			load.target[0].positionType = SceneTargetType.SpawnID;
			load.target[0].spawnID = new SchematicFloat(id);
			return load;
		}

		[Fact]
		public void KeptPlayerIsPlacedByAPositionTargetAndLeftWhereItIsWithoutTargetOrSpawnPoint()
		{
			GameSettings game = HeroGame();
			// The spawn offset (0, 1, 0) is added when a position target places the player.
			game.player.spawnOffset = new Vector3(0, 1, 0);
			SceneManager.RegisterScene("Field", () => { });
			SceneManager.RegisterScene("Forest", () => { });
			// Keeps the player across scene loads. The same player object can then be placed, or
			// left alone, by each later load.
			DontDestroyOnLoadNode keep = new DontDestroyOnLoadNode();
			keep.usedObject.type = SchematicObjectType.Player;
			TestHost.Boot(TestHost.Project(game), TestHost.Schematic(SpawnAt(Vector3.zero), keep,
				LoadAt("Field", new Vector3(2, 0, 3), new Vector3(0, 90, 0), new Vector3(2, 2, 2)), Log("placed"),
				LoadPlain("Forest"), Log("no target"), LoadAtSpawnID("Field", 5)));
			TestHost.Step(1);
			GameObject player = Maki.Game.Player.GameObject;

			StepUntil("placed", 30);
			Assert.Same(player, Maki.Game.Player.GameObject);
			// Position (2, 0, 3) plus the spawn offset gives (2, 1, 3). The target's rotation and
			// scale are applied too.
			Assert.Equal(new Vector3(2, 1, 3), player.transform.position);
			Assert.Equal(90, player.transform.eulerAngles.y, 2);
			Assert.Equal(new Vector3(2, 2, 2), player.transform.localScale);
			// Forest is loaded with no target, so the kept player stays at (2, 1, 3).
			StepUntil("no target", 30);
			Assert.Equal("Forest", SceneManager.GetActiveScene().name);
			Assert.Equal(new Vector3(2, 1, 3), player.transform.position);
			// Field has no spawn point 5. The load ends with the same player still at (2, 1, 3).
			Assert.True(TestHost.RunMachines(30));
			Assert.Equal("Field", SceneManager.GetActiveScene().name);
			Assert.Same(player, Maki.Game.Player.GameObject);
			Assert.Equal(new Vector3(2, 1, 3), player.transform.position);
		}

		[Fact]
		public void PlayerNotKeptIsGoneAfterALoadAndASpawnIDNoPointHasSpawnsNoneAgain()
		{
			// The player here isn't kept across loads. Forest only has spawn point 1.
			SceneManager.RegisterScene("Field", () => { });
			SceneManager.RegisterScene("Forest", () => Spawn(1, new Vector3(0, 0, 7)));
			TestHost.Boot(TestHost.Project(HeroGame()), TestHost.Schematic(SpawnAt(Vector3.zero),
				LoadPlain("Field"), Log("no target"), LoadAtSpawnID("Forest", 5)));

			// The plain load of Field removes the player.
			StepUntil("no target", 30);
			Assert.True(Maki.Game.Player.GameObject == null);
			// Forest has no point with ID 5, so no player is spawned and no Hero object exists.
			Assert.True(TestHost.RunMachines(30));
			Assert.Equal("Forest", SceneManager.GetActiveScene().name);
			Assert.True(Maki.Game.Player.GameObject == null);
			Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("Hero"));
		}

		[Fact]
		public void AdditiveLoadKeepsTheOldSceneAndFindsTheSpawnPointOutsideTheActiveOneAndAsyncLoadPlacesOnceIn()
		{
			// Hall is active before Boot. Its lamp shows whether Hall's objects survive the next
			// load.
			SceneManager.RegisterScene("Hall", () => new GameObject("Hall Lamp"));
			SceneManager.RegisterScene("Cellar", () => Spawn(4, new Vector3(0, -5, 0)));
			SceneManager.RegisterScene("Vault", () => Spawn(1, new Vector3(0, 0, 7)));
			SceneManager.LoadScene("Hall");
			// The additive load keeps Hall active and its lamp alive. Spawn point 4, which only
			// exists in Cellar, is still found and the player is placed at (0, −5, 0).
			LoadSceneNode cellar = LoadAtSpawnID("Cellar", 4);
			cellar.target[0].loadType = SceneLoadType.LoadLevelAdditive;
			LoadSceneNode vault = LoadAtSpawnID("Vault", 1);
			// The async load of Vault makes Vault the active scene. Once it is in, the player is
			// placed at its point 1 at (0, 0, 7).
			vault.target[0].loadType = SceneLoadType.LoadAsync;
			TestHost.Boot(TestHost.Project(HeroGame()), TestHost.Schematic(SpawnAt(Vector3.zero), cellar, Log("in cellar"), vault));

			StepUntil("in cellar", 30);
			Assert.Equal("Hall", SceneManager.GetActiveScene().name);
			Assert.NotNull(GameObject.Find("Hall Lamp"));
			Assert.Equal(new Vector3(0, -5, 0), Maki.Game.Player.GameObject.transform.position);
			Assert.True(TestHost.RunMachines(60));
			Assert.Equal("Vault", SceneManager.GetActiveScene().name);
			Assert.Equal(new Vector3(0, 0, 7), Maki.Game.Player.GameObject.transform.position);
		}

		// the fader's colour as the last OnGUI pass drew it (null if it drew none)
		private static Color? FaderColor()
		{
			// The search runs from the end of GUI.Drawn, so the latest item of kind Texture is
			// read. Its pixel at (0, 0) gives the colour whose alpha the fade test compares.
			GUI.DrawnItem item = GUI.Drawn.LastOrDefault(d => d.Kind == "Texture");
			return item != null ? ((Texture2D)item.Texture).GetPixel(0, 0) : (Color?)null;
		}

		/// <summary>
		/// Builds a load that keeps its default fade-out and fade-in. wait decides whether the
		/// schematic goes on as the fade-in starts or only after it ends.
		/// </summary>
		private static LoadSceneNode Faded(string scene, bool wait)
		{
			LoadSceneNode load = new LoadSceneNode();
			load.target[0].sceneName = new SchematicString(scene);
			load.wait = wait;
			return load;
		}

		[Fact]
		public void SceneLoadsOnceFadedOutWithControlsBlockedAndTheSchematicGoesOnAsTheFadeInStartsOrWhenItEnds()
		{
			SceneManager.RegisterScene("Dark", () => { });
			SceneManager.RegisterScene("Light", () => { });
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(Faded("Dark", false), Log("in dark"), Faded("Light", true), Log("in light")));

			// A quarter second in, the fade-out is about half done and the scene hasn't changed.
			// Controls and the camera are blocked, and game state 2 is active.
			TestHost.Step(15);
			Assert.NotEqual("Dark", SceneManager.GetActiveScene().name);
			Assert.InRange(FaderColor().Value.a, 0.35f, 0.65f);
			Assert.True(Maki.Control.Blocked && Maki.Control.CameraBlocked);
			// the project's default game state 2, 'Changing Scene'
			Assert.True(Maki.GameStates.Get(2).IsActive);
			// Without wait the log comes once Dark is loaded and the fade-in starts, so the fader
			// is still nearly opaque.
			StepUntil("in dark", 30);
			Assert.Equal("Dark", SceneManager.GetActiveScene().name);
			Assert.InRange(FaderColor().Value.a, 0.8f, 1f);
			// With wait the log comes after the fade-in ends. The fader is gone or almost
			// transparent, controls are free again and game state 2 is off.
			StepUntil("in light", 120);
			Assert.Equal("Light", SceneManager.GetActiveScene().name);
			Assert.True(FaderColor() == null || FaderColor().Value.a < 0.05f);
			Assert.False(Maki.Control.Blocked || Maki.Control.CameraBlocked);
			Assert.False(Maki.GameStates.Get(2).IsActive);
		}

		/// <summary>
		/// Builds a change-position node for the player without move set. This is the instant
		/// placement the scene changer test uses to step out of and into the door.
		/// </summary>
		private static ChangePositionNode PlacePlayer(Vector3 position)
		{
			ChangePositionNode place = new ChangePositionNode();
			place.usedObject.type = SchematicObjectType.Player;
			place.position = new SchematicVector3(position);
			return place;
		}

		[Fact]
		public void SceneChangerStartsWhenThePlayerEntersItOnlyWhileItsConditionsHoldAndKeepsItsOffset()
		{
			GameSettings game = HeroGame();
			GameObject hero = ((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset;
			// The trigger needs the player to have a collider and a rigidbody. The kinematic body
			// keeps physics from moving the hero.
			hero.AddComponent<BoxCollider>();
			hero.AddComponent<Rigidbody>().isKinematic = true;
			SceneManager.RegisterScene("Beyond", () => Spawn(1, new Vector3(0, 0, 9)));
			GameObject door = new GameObject("Door");
			door.AddComponent<BoxCollider>().isTrigger = true;
			SceneChanger changer = door.AddComponent<SceneChanger>();
			changer.useFadeOut = false;
			changer.useFadeIn = false;
			// Target Beyond with spawn point 1, which the scene's callback places at (0, 0, 9).
			changer.target[0] = new SceneTarget("Beyond", 1);
			// the player keeps its offset to the door at the spawn point, but for the ignored z axis
			changer.useSpawnOffset = true;
			changer.ignoreOffsetAxes.z = true;
			// The changer only starts while the bool variable door open passes the check.
			changer.conditionSetting.checkVariables = true;
			CheckVariable open = new CheckVariable();
			open.checkVariable.type = VariableType.Bool;
			open.checkVariable.variable.key = new StringValue("door open");
			changer.conditionSetting.variableCondition = new VariableCondition();
			changer.conditionSetting.variableCondition.variable = new CheckVariable[] { open };
			ChangeVariablesNode opens = new ChangeVariablesNode();
			opens.change.variable = new SchematicChangeVariable[] { SetBool("door open", true) };
			ChangeVariablesNode shuts = new ChangeVariablesNode();
			shuts.change.variable = new SchematicChangeVariable[] { SetBool("door open", false) };
			// The player spawns inside the door while the door is shut, so nothing happens. After
			// the door opens, the player steps out to (5, 0, 0) and back in at (0.4, 0, 0.3), and
			// this new entry starts the change.
			TestHost.Boot(TestHost.Project(game), TestHost.Schematic(shuts, SpawnAt(Vector3.zero), Wait(0.2f), Log("refused"),
				opens, PlacePlayer(new Vector3(5, 0, 0)), Wait(0.2f), PlacePlayer(new Vector3(0.4f, 0, 0.3f)), Wait(0.5f)));

			// The refusal log comes 0.2 s after spawning inside the shut door, and the scene
			// hasn't changed.
			StepUntil("refused", 30);
			Assert.NotEqual("Beyond", SceneManager.GetActiveScene().name);
			Assert.True(TestHost.RunMachines(90));
			Assert.Equal("Beyond", SceneManager.GetActiveScene().name);
			// The offset to the door (0.4, 0, 0.3) is kept on x, while its ignored z is dropped.
			// Added to spawn point (0, 0, 9), this gives (0.4, 0, 9).
			Assert.True(Vector3.Distance(new Vector3(0.4f, 0, 9), Maki.Game.Player.GameObject.transform.position) < 0.001f);
		}

		/// <summary>
		/// Builds a variable change that sets the bool key to value. The cast assumes the bool's
		/// settings are a value type.
		/// </summary>
		private static SchematicChangeVariable SetBool(string key, bool value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = VariableType.Bool;
			change.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)change.variable.boolValue.settings).value = value;
			return change;
		}

		/// <summary>
		/// Builds a named spawn whose object is the starter's child Target. It adds a position
		/// offset of (0, 0, 2) and a yaw of 45 to the place it uses.
		/// </summary>
		private static SpawnPrefabNode SpawnNamed(string name, SpawnTarget target)
		{
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = target;
			spawn.setName = true;
			spawn.name = new SchematicString(name);
			spawn.useObject.childName = "Target";
			spawn.place.positionOffset = new Vector3(0, 0, 2);
			spawn.place.rotationOffset = new Vector3(0, 45, 0);
			return spawn;
		}

		/// <summary>
		/// Makes the child Target at (10, 0, 0) facing +x. It is created after Boot so the
		/// schematics' Wait(0) frame can pass first.
		/// </summary>
		private static Transform Target(GameStarter starter)
		{
			Transform target = new GameObject("Target").transform;
			target.SetParent(starter.transform);
			target.position = new Vector3(10, 0, 0);
			target.eulerAngles = new Vector3(0, 90, 0);
			return target;
		}

		/// <summary>
		/// Makes a spawn point at (4, 0, 0) with a pitch, a yaw and a scale of 3. It isn't dropped
		/// to the ground, and only its x scale is marked for use.
		/// </summary>
		private static SpawnPoint TurnedSpawn(int id)
		{
			SpawnPoint point = Spawn(id, new Vector3(4, 0, 0));
			point.onGround = false;
			point.transform.eulerAngles = new Vector3(30, 90, 0);
			point.transform.localScale = new Vector3(3, 3, 3);
			point.useXScale = true;
			return point;
		}

		[Fact]
		public void SpawnPrefabTakesThePointsChosenAxesOrTheObjectsPlaceWithItsOffsets()
		{
			GameObject box = EngineHost.CreatePrefab("Box");
			Resources.Register("Box", box);
			// Point 2 exists from the start. Point 9 is never made, so the nowhere spawn finds no
			// point.
			TurnedSpawn(2);
			SpawnPrefabNode atPoint = SpawnNamed("at point", SpawnTarget.SpawnPoint);
			atPoint.spawnID = 2;
			SpawnPrefabNode nowhere = SpawnNamed("nowhere", SpawnTarget.SpawnPoint);
			nowhere.spawnID = 9;
			SpawnPrefabNode mounted = SpawnNamed("mounted", SpawnTarget.Object);
			mounted.mount = true;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(box,
				Wait(0), atPoint, nowhere, SpawnNamed("at object", SpawnTarget.Object), mounted));
			Transform target = Target(starter);

			Assert.True(TestHost.RunMachines(10));
			// At the point only the yaw 90 is taken and the pitch 30 is dropped. Only x gets the
			// scale 3, and the spawn's offsets aren't added.
			Transform point = GameObject.Find("at point").transform;
			Assert.Equal(new Vector3(4, 0, 0), point.position);
			Assert.Equal(new Vector3(0, 90, 0), point.eulerAngles);
			Assert.Equal(new Vector3(3, 1, 1), point.localScale);
			// With no spawn point 9 nothing is spawned, so no object carries the name nowhere.
			Assert.Null(GameObject.Find("nowhere"));
			Transform placed = GameObject.Find("at object").transform;
			// At the object, the offset (0, 0, 2) in the target's space is world (2, 0, 0), giving
			// (12, 0, 0). The yaw is 90 + 45 = 135, and the spawned object gets no parent.
			Assert.True(Vector3.Distance(new Vector3(12, 0, 0), placed.position) < 0.001f);
			Assert.Equal(135, placed.eulerAngles.y, 2);
			Assert.Null(placed.parent);
			Transform mount = GameObject.Find("mounted").transform;
			// With mount set, the object is a child of the target at the same (12, 0, 0).
			Assert.Same(target, mount.parent);
			Assert.True(Vector3.Distance(new Vector3(12, 0, 0), mount.position) < 0.001f);
		}

		[Fact]
		public void SpawnPointDropsOntoTheGroundWithItsOffsetBeforeThePlayerIsPlaced()
		{
			// A unit box centred at (2, 0, 0) has its top face at y 0.5.
			GameObject floor = new GameObject("Floor");
			floor.transform.position = new Vector3(2, 0, 0);
			floor.AddComponent<BoxCollider>();
			// The point starts 10 units up, is dropped to the floor's top at 0.5, and adds its
			// offset of 1 on y, giving 1.5.
			SpawnPoint point = Spawn(6, new Vector3(2, 10, 0));
			point.offset = new Vector3(0, 1, 0);
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.targetType = SpawnTarget.SpawnPoint;
			spawn.spawnID = 6;
			TestHost.Boot(TestHost.Project(HeroGame()), TestHost.Schematic(spawn));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(new Vector3(2, 1.5f, 0), Maki.Game.Player.GameObject.transform.position);
		}

		[Fact]
		public void SpawnPlayerAddsTheSpawnOffsetAtAPointOrPositionButNotAtAnObjectsPlace()
		{
			GameSettings game = HeroGame();
			game.player.spawnOffset = new Vector3(0, 1, 0);
			// The same turned point as in the prefab test. The player is expected to take its yaw
			// and x scale.
			TurnedSpawn(2);
			SpawnPlayerNode atPoint = new SpawnPlayerNode();
			atPoint.targetType = SpawnTarget.SpawnPoint;
			atPoint.spawnID = 2;
			SpawnPlayerNode atPosition = SpawnAt(new Vector3(1, 2, 3));
			atPosition.setRotation = true;
			atPosition.rotation = new SchematicVector3(new Vector3(0, 45, 0));
			// This spawn has no spawn point or position target; it uses the child Target as its
			// place, with an offset of (0, 0, 2).
			SpawnPlayerNode atObject = new SpawnPlayerNode();
			atObject.usedObject.childName = "Target";
			atObject.place.positionOffset = new Vector3(0, 0, 2);
			GameStarter starter = TestHost.Boot(TestHost.Project(game), TestHost.Schematic(Wait(0),
				atPoint, Log("at point"), Wait(0.1f), atPosition, Log("at position"), Wait(0.1f), atObject));
			Target(starter);

			StepUntil("at point", 10);
			Transform player = Maki.Game.Player.GameObject.transform;
			// Point (4, 0, 0) plus the player's spawn offset (0, 1, 0) gives (4, 1, 0), with only
			// the yaw and the x scale taken from the point.
			Assert.Equal(new Vector3(4, 1, 0), player.position);
			Assert.Equal(new Vector3(0, 90, 0), player.eulerAngles);
			Assert.Equal(new Vector3(3, 1, 1), player.localScale);
			StepUntil("at position", 10);
			// Position (1, 2, 3) plus the spawn offset gives (1, 3, 3), and the set rotation gives
			// yaw 45.
			Assert.Equal(new Vector3(1, 3, 3), player.position);
			Assert.Equal(45, player.eulerAngles.y, 2);
			Assert.True(TestHost.RunMachines(30));
			Assert.Same(player, Maki.Game.Player.GameObject.transform);
			// The same player object is moved to the target's place, (12, 0, 0) with the target's
			// yaw 90. y is 0, so the spawn offset isn't added here.
			Assert.True(Vector3.Distance(new Vector3(12, 0, 0), player.position) < 0.001f);
			Assert.Equal(90, player.eulerAngles.y, 2);
		}

		// checks whether the starter's child of that name is selected
		private static IsSelectedObjectNode IsSelected(string child, int next)
		{
			IsSelectedObjectNode check = new IsSelectedObjectNode();
			check.usedObject.childName = child;
			check.next = next;
			// A failed check goes to index −1 instead of its next node, so the following log only
			// runs when the right object is selected.
			check.nextFail = -1;
			return check;
		}

		[Fact]
		public void SelectionNodesPickTheNearestAndTheNextLeftAndRightObjectsFromThePlayer()
		{
			// The nodes are linked by index: 0 spawn, 1 nearest, 2 to 3 check B and log, 4 left, 5
			// to 6 check A and log, 7 right, 8 to 9 check B and log, 10 remove, 11 none, 12 log,
			// 13 wait.
			GameSettings game = HeroGame();
			SelectNearestObjectNode nearest = new SelectNearestObjectNode();
			nearest.usedObject.type = SchematicObjectType.Player;
			nearest.next = 2;
			SelectLeftObjectNode left = new SelectLeftObjectNode();
			left.usedObject.type = SchematicObjectType.Player;
			left.usedObject2.type = SchematicObjectType.SelectedObject;
			left.next = 5;
			SelectRightObjectNode right = new SelectRightObjectNode();
			right.usedObject.type = SchematicObjectType.Player;
			right.usedObject2.type = SchematicObjectType.SelectedObject;
			right.next = 8;
			IsSelectedObjectNode none = new IsSelectedObjectNode();
			// With any set, the check passes on any selection at all. Only the empty selection
			// after the remove node leads to index 12 and its log.
			none.any = true;
			none.next = -1;
			none.nextFail = 12;
			SpawnPlayerNode spawn = SpawnAt(Vector3.zero);
			// the selectables below wake after the start schematic began: it waits a frame for them
			spawn.next = 13;
			WaitNode wait = Wait(0);
			wait.next = 1;
			RemoveSelectedObjectNode remove = new RemoveSelectedObjectNode();
			remove.next = 11;
			GameStarter starter = TestHost.Boot(TestHost.Project(game), TestHost.Linked(
				spawn, nearest, IsSelected("B", 3), Log("nearest B", 4),
				left, IsSelected("A", 6), Log("left A", 7),
				right, IsSelected("B", 9), Log("right B", 10),
				remove, none, Log("none selected"), wait));
			// Seen from the player at the origin, B at (1, 0, 1) is nearest. A is next to the left
			// of B, and B is next to the right of A, with C further right.
			foreach(var (name, x, z) in new[] { ("A", -2f, 3f), ("B", 1f, 1f), ("C", 3f, 2f) })
			{
				GameObject selectable = new GameObject(name);
				selectable.transform.SetParent(starter.transform);
				selectable.transform.position = new Vector3(x, 0, z);
				selectable.AddComponent<SelectableObject>();
			}
			// Clears any selection before the first frame so the nearest-object node starts from
			// none.
			Maki.Game.Interactions.Selected = null;

			Assert.True(TestHost.RunMachines(30));
			Assert.True(Logged("nearest B"));
			Assert.True(Logged("left A"));
			Assert.True(Logged("right B"));
			Assert.True(Logged("none selected"));
		}

		// steps until the console holds the text (or the frame limit)
		private static void StepUntil(string text, int maxFrames)
		{
			for(int i = 0; i < maxFrames && !Logged(text); i++)
			{
				TestHost.Step(1);
			}
			// If the text was already logged, nothing is stepped. If the limit runs out first, the
			// assertion fails with the text as its message.
			Assert.True(Logged(text), text);
		}

		/// <summary>
		/// Builds a path follow of the child Mover along the child Path. It starts as given and
		/// goes by speed or by time with the given value.
		/// </summary>
		private static FollowPathNode Follow(PathStartType start, PathFollowType type, float value)
		{
			FollowPathNode follow = new FollowPathNode();
			follow.usedObject.childName = "Mover";
			follow.pathObject.childName = "Path";
			follow.startSettings.type = start;
			follow.followType = type;
			follow.value = new SchematicFloat(value);
			return follow;
		}

		[Fact]
		public void FollowPathStartsAtTheStartTheEndTheNearestPlaceOrAPathPointAndReachesTheEnd()
		{
			// The end start with reversed direction starts at the last point, (14, 0, 4) in the
			// world.
			FollowPathNode end = Follow(PathStartType.End, PathFollowType.Speed, 0.6f);
			end.startSettings.reverseDirection = true;
			// Places the mover at (12, 0, −1) at once, so the nearest start finds (12, 0, 0) on
			// the first segment.
			ChangePositionNode aside = new ChangePositionNode();
			aside.usedObject.childName = "Mover";
			aside.position = new SchematicVector3(new Vector3(12, 0, -1));
			// Point index 1 with a path value of 0.5 starts half way from point 1 to point 2.
			FollowPathNode point = Follow(PathStartType.PathPoint, PathFollowType.Speed, 0.6f);
			point.startSettings.pointIndex = 1;
			point.startSettings.pathValue = 0.5f;
			// Follows the whole path from the start by time and waits, so done is only logged at
			// the end.
			FollowPathNode whole = Follow(PathStartType.Start, PathFollowType.Time, 0.25f);
			whole.wait = true;
			// each slow follow is looked at shortly after it began, then the next one starts
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0),
				Follow(PathStartType.Start, PathFollowType.Speed, 0.6f), Wait(0.1f), Log("start"), Wait(0.1f),
				end, Wait(0.1f), Log("end"), Wait(0.1f),
				aside, Follow(PathStartType.Nearest, PathFollowType.Speed, 0.6f), Wait(0.1f), Log("nearest"), Wait(0.1f),
				point, Wait(0.1f), Log("point"), Wait(0.1f),
				whole, Log("done")));
			// The path points are taken relative to the Path object at (10, 0, 0). This puts them
			// at (10, 0, 0), (14, 0, 0) and (14, 0, 4) in the world.
			Transform mover = new GameObject("Mover").transform;
			mover.SetParent(starter.transform);
			GameObject pathObject = new GameObject("Path");
			pathObject.transform.SetParent(starter.transform);
			pathObject.transform.position = new Vector3(10, 0, 0);
			WaypointPathComponent path = pathObject.AddComponent<WaypointPathComponent>();
			path.pathPoint = new[] { new PathPoint(), new PathPoint(), new PathPoint() };
			path.pathPoint[1].position = new Vector3(4, 0, 0);
			path.pathPoint[2].position = new Vector3(4, 0, 4);

			StepUntil("start", 30);
			// Each check comes 0.1 s after its follow began. At speed 0.6 that is 0.06 units,
			// inside the 0.1 tolerance of the start place.
			Assert.True(Vector3.Distance(new Vector3(10, 0, 0), mover.position) < 0.1f);
			StepUntil("end", 30);
			Assert.True(Vector3.Distance(new Vector3(14, 0, 4), mover.position) < 0.1f);
			StepUntil("nearest", 30);
			Assert.True(Vector3.Distance(new Vector3(12, 0, 0), mover.position) < 0.1f);
			StepUntil("point", 30);
			// Half way from (14, 0, 0) to (14, 0, 4) is (14, 0, 2).
			Assert.True(Vector3.Distance(new Vector3(14, 0, 2), mover.position) < 0.1f);
			StepUntil("done", 30);
			Assert.True(Vector3.Distance(new Vector3(14, 0, 4), mover.position) < 0.01f);
		}

		[Fact]
		public void CurveMoveFollowsItsCurveInLocalSpaceOverItsTimeAndRotateTurnsTheObject()
		{
			CurveMoveNode curve = new CurveMoveNode();
			curve.zMove = true;
			// The curve goes linearly from 0 to 4 over curve time 1. The move time of 2 s
			// stretches it, giving 2 units per second along local z.
			curve.zCurve = AnimationCurve.Linear(0, 0, 1, 4);
			curve.useMoveTime = true;
			curve.moveTimeValue = new SchematicFloat(2);
			curve.wait = true;
			RotateNode rotate = new RotateNode();
			rotate.change = new SchematicVector3(new Vector3(0, -45, 0));
			// Without delta time the −45 change is applied whole, once.
			rotate.useDeltaTime = false;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0), curve, rotate));
			Transform mover = starter.transform;
			// At yaw 90 the local z of the curve runs along world +x.
			mover.eulerAngles = new Vector3(0, 90, 0);

			// 61 frames is the wait frame plus one second, half the curve, so x is about 2 and z
			// stays 0.
			TestHost.Step(61);
			Assert.InRange(mover.position.x, 1.8f, 2.2f);
			Assert.Equal(0, mover.position.z, 3);
			Assert.True(TestHost.RunMachines(90));
			// The curve ends at (4, 0, 0). The rotate node then takes yaw 90 to 45.
			Assert.True(Vector3.Distance(new Vector3(4, 0, 0), mover.position) < 0.001f);
			Assert.Equal(45, mover.eulerAngles.y, 2);
		}

		private static RigidbodyStoreVelocityNode StoreVelocity(string key)
		{
			RigidbodyStoreVelocityNode store = new RigidbodyStoreVelocityNode();
			store.variable.key = new SchematicString(key);
			return store;
		}

		private static RigidbodyKinematicNode Kinematic(bool kinematic)
		{
			RigidbodyKinematicNode node = new RigidbodyKinematicNode();
			((SchematicBool_ValueType)node.kinematic.settings).value = kinematic;
			return node;
		}

		[Fact]
		public void RigidbodyNodesSetGravityConstraintsVelocityAndMoveAKinematicBody()
		{
			ChangeGravityNode gravity = new ChangeGravityNode();
			// Sets the global Physics gravity, so the body would also feel −20 on y if that axis
			// weren't frozen.
			gravity.gravity = new SchematicVector3(new Vector3(0, -20, 0));
			RigidbodyConstraintsNode constraints = new RigidbodyConstraintsNode();
			constraints.constraints = RigidbodyConstraints.FreezePositionY;
			// The y part of (2, 5, 0) is held by the frozen axis. After half a second the stored
			// velocity is (2, 0, 0), and x has moved about 2 × 0.5 = 1.
			RigidbodyChangeVelocityNode velocity = new RigidbodyChangeVelocityNode();
			velocity.velocity = new SchematicVector3(new Vector3(2, 5, 0));
			RigidbodyMovePositionNode position = new RigidbodyMovePositionNode();
			position.position = new SchematicVector3(new Vector3(0, 0, 10));
			RigidbodyMoveRotationNode rotation = new RigidbodyMoveRotationNode();
			rotation.rotation = new SchematicVector3(new Vector3(0, 90, 0));
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0),
				gravity, constraints, velocity, Wait(0.5f), StoreVelocity("flying"), Log("flown"),
				Kinematic(true), position, rotation, Wait(0.5f)));
			// The Rigidbody is added after Boot, before any step. The nodes only look for it after
			// the Wait(0) frame.
			Rigidbody body = starter.gameObject.AddComponent<Rigidbody>();

			StepUntil("flown", 60);
			Assert.Equal(new Vector3(0, -20, 0), Physics.gravity);
			Assert.Equal(new Vector3(2, 0, 0), Maki.Game.Variables.GetVector3("flying"));
			Assert.Equal(0, starter.transform.position.y);
			Assert.InRange(starter.transform.position.x, 0.9f, 1.1f);
			// Once kinematic, the move nodes put the body exactly at (0, 0, 10) with yaw 90.
			Assert.True(TestHost.RunMachines(60));
			Assert.True(body.isKinematic);
			Assert.Equal(new Vector3(0, 0, 10), starter.transform.position);
			Assert.Equal(90, starter.transform.eulerAngles.y, 2);
		}

		/// <summary>
		/// Builds a continued acceleration force. It goes on pushing until its time limit or a stop
		/// node ends it.
		/// </summary>
		private static RigidbodyPositionForceNode Force(Vector3 force)
		{
			RigidbodyPositionForceNode node = new RigidbodyPositionForceNode();
			node.force = new SchematicVector3(force);
			node.forceMode = ForceMode.Acceleration;
			node.continueForce = true;
			return node;
		}

		[Fact]
		public void ForceNodesPushTheBodyForTheirTimeUntilStoppedAndAnExplosionBlowsItAway()
		{
			// An acceleration of 4 on z for 0.5 s gives the z velocity of about 2 stored as
			// pushed.
			RigidbodyPositionForceNode timed = Force(new Vector3(0, 0, 4));
			timed.limitTime = true;
			timed.timeValue = new SchematicFloat(0.5f);
			timed.wait = true;
			RigidbodyExplosionForceNode explosion = new RigidbodyExplosionForceNode();
			explosion.force = new SchematicFloat(10);
			explosion.forceMode = ForceMode.VelocityChange;
			explosion.localPosition = new LocalSpace(true);
			explosion.position = new SchematicVector3(new Vector3(0, -1, 0));
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0),
				timed, StoreVelocity("pushed"), Force(new Vector3(4, 0, 0)), Wait(0.25f), new RigidbodyStopNode(),
				StoreVelocity("stopped"), Wait(0.25f), StoreVelocity("later"), explosion, Wait(0.1f), StoreVelocity("blown")));
			Rigidbody body = starter.gameObject.AddComponent<Rigidbody>();
			// Gravity is off so only the forces change the velocity.
			body.useGravity = false;

			Assert.True(TestHost.RunMachines(120));
			Assert.InRange(Maki.Game.Variables.GetVector3("pushed").z, 1.9f, 2.1f);
			Assert.InRange(Maki.Game.Variables.GetVector3("stopped").x, 0.9f, 1.2f);
			Assert.Equal(Maki.Game.Variables.GetVector3("stopped"), Maki.Game.Variables.GetVector3("later"));
			// The explosion 1 unit below the body in its local space adds 9 of its force of 10 to
			// the upward velocity, as an immediate velocity change.
			Assert.Equal(9, Maki.Game.Variables.GetVector3("blown").y - Maki.Game.Variables.GetVector3("later").y, 3);
		}

		[Fact]
		public void RigidbodyNodesDriveA2DBodyAndMoveItOnceKinematic()
		{
			ChangeGravityNode gravity = new ChangeGravityNode();
			// Sets 2D gravity to zero so the 2D body only moves by the nodes.
			gravity.use2D = true;
			gravity.gravity = new SchematicVector3(Vector3.zero);
			RigidbodyChangeVelocityNode velocity = new RigidbodyChangeVelocityNode();
			velocity.velocity = new SchematicVector3(new Vector3(3, 0, 0));
			// A force of 4 up in Force mode for 0.5 s gives the default mass of 1 a y velocity of
			// about 2. The x velocity of 3 stays as set.
			RigidbodyPositionForceNode force = Force(new Vector3(0, 4, 0));
			force.is2D = true;
			force.forceMode2D = ForceMode2D.Force;
			force.limitTime = true;
			force.timeValue = new SchematicFloat(0.5f);
			force.wait = true;
			Rigidbody2DBodyTypeNode bodyType = new Rigidbody2DBodyTypeNode();
			// Switched to kinematic and halted, the body is then moved to (1, 1, 0) and turned 45
			// degrees about z.
			bodyType.type = RigidbodyType2D.Kinematic;
			RigidbodyChangeVelocityNode halt = new RigidbodyChangeVelocityNode();
			halt.velocity = new SchematicVector3(Vector3.zero);
			RigidbodyMovePositionNode position = new RigidbodyMovePositionNode();
			position.is2D = true;
			position.position = new SchematicVector3(new Vector3(1, 1, 0));
			RigidbodyMoveRotationNode rotation = new RigidbodyMoveRotationNode();
			rotation.is2D = true;
			rotation.rotation2D = new SchematicFloat(45);
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0),
				gravity, velocity, force, StoreVelocity("flat"), bodyType, halt, position, rotation, Wait(0.1f)));
			Rigidbody2D body = starter.gameObject.AddComponent<Rigidbody2D>();

			Assert.True(TestHost.RunMachines(90));
			Assert.Equal(3, Maki.Game.Variables.GetVector3("flat").x, 3);
			Assert.InRange(Maki.Game.Variables.GetVector3("flat").y, 1.9f, 2.1f);
			Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
			Assert.Equal(new Vector3(1, 1, 0), starter.transform.position);
			Assert.Equal(45, starter.transform.eulerAngles.z, 2);
		}

		[Fact]
		public void SmoothFollowEasesTheObjectToTheOffsetBehindItsTargetFrameByFrame()
		{
			SmoothFollowNode follow = new SmoothFollowNode();
			follow.usedObject.childName = "Mover";
			follow.usedObject2.childName = "Target";
			follow.positionOffset = new SchematicVector3(new Vector3(0, 0, -2));
			// The nodes are linked by index: 0 wait, 1 follow, 2 distance check, 3 log on success,
			// 4 one-frame wait that loops back to 1.
			follow.next = 2;
			// followed each frame until the mover is within reach of the offset place
			CheckDistanceNode near = new CheckDistanceNode();
			near.usedObject.childName = "Mover";
			near.usedObject2.childName = "Target";
			// Arrival counts once the mover is closer than 2.05 to the target. The offset keeps it
			// 2 units away, so the loop ends near that spot.
			near.check = new SchematicValueCheck(2.05f);
			near.check.type = ValueCheckType.IsLess;
			near.next = 3;
			near.nextFail = 4;
			WaitNode first = Wait(0);
			first.next = 1;
			WaitNode frame = Wait(0);
			frame.next = 1;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(first, follow, near, Log("arrived"), frame));
			Transform mover = new GameObject("Mover").transform;
			mover.SetParent(starter.transform);
			Transform target = new GameObject("Target").transform;
			target.SetParent(starter.transform);
			// The target faces +x. The offset (0, 0, −2) in its space is therefore (4, 0, 0) in
			// the world.
			target.position = new Vector3(6, 0, 0);
			target.eulerAngles = new Vector3(0, 90, 0);

			TestHost.Step(10);
			// Ten frames in, the mover is between its start and the offset place, so it eases
			// rather than jumping.
			Assert.InRange(mover.position.x, 0.1f, 3.9f);
			Assert.True(TestHost.RunMachines(300));
			Assert.True(Logged("arrived"));
			// The mover ends within 0.05 of (4, 0, 0), two units behind the target.
			Assert.True(Vector3.Distance(new Vector3(4, 0, 0), mover.position) < 0.05f);
		}

		[Fact]
		public void CameraIsMountedShakenUnmountedAndFadedBackToItsInitialPosition()
		{
			GameObject cameraObject = new GameObject("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>();
			Transform camera = cameraObject.transform;
			// This position, before any mount, is where the final fade returns the camera.
			camera.position = new Vector3(0, 5, -10);
			MountCameraNode mount = new MountCameraNode();
			mount.mount = true;
			mount.usedObject = new SchematicObjectSelection();
			mount.usedObject.childName = "Car";
			mount.mountSettings = new MountSettings();
			// Mounted on the car at (3, 0, 0), the offset (0, 2, −4) puts the camera at (3, 2,
			// −4).
			mount.mountSettings.positionOffset = new Vector3(0, 2, -4);
			ShakeCameraNode shake = new ShakeCameraNode();
			shake.wait = true;
			InitialCameraPositionNode initial = new InitialCameraPositionNode();
			initial.fade = true;
			initial.timeValue = new SchematicFloat(0.5f);
			initial.wait = true;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0),
				mount, Log("mounted"), shake, Log("shaken"), new MountCameraNode(), Log("unmounted"), initial, Log("back")));
			Transform car = new GameObject("Car").transform;
			car.SetParent(starter.transform);
			car.position = new Vector3(3, 0, 0);

			StepUntil("mounted", 10);
			Assert.Same(car, camera.parent);
			Assert.Equal(new Vector3(3, 2, -4), camera.position);
			// Five frames into the shake, the camera's local x has moved off the mount point.
			TestHost.Step(5);
			Assert.NotEqual(0, camera.localPosition.x);
			// the shake ends where it began and the camera is unmounted there
			StepUntil("unmounted", 40);
			Assert.Null(camera.parent);
			Assert.True(Vector3.Distance(new Vector3(3, 2, -4), camera.position) < 0.0001f);
			// A quarter second into the half-second fade back, x lies between the mount's 3 and
			// the start's 0.
			TestHost.Step(15);
			Assert.InRange(camera.position.x, 0.5f, 2.5f);
			StepUntil("back", 30);
			// The fade ends exactly where the camera stood before the mount.
			Assert.True(Vector3.Distance(new Vector3(0, 5, -10), camera.position) < 0.001f);
		}
	}
}
