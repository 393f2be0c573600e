/*
 * Runs the schematic nodes that act on game objects, components, colliders, renderers, lights,
 * animation, terrain and game object grids inside the engine, then checks the scene afterwards.
 * Each test configures node objects by hand, links them with the local Chain helper or TestHost's
 * Linked, Schematic and WithPrefab builders, and boots a game starter with them. It then runs the
 * machines with RunMachines or a counted number of Step calls. Where a node needs components or
 * objects that are only added after booting, the schematic opens with a short Wait so they exist
 * when the node runs. Most check nodes report their outcome through a log text that the assertions
 * look for with Logged, and values are read back from global variables or from the affected Unity
 * objects.
 */
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Grids and the game object nodes, each started by a schematic from the program's start.
	[Collection("Engine")]
	public class ObjectTests
	{
		/// <summary>
		/// xUnit creates a fresh instance for every test, so the engine host is reset before each
		/// one; the Engine collection keeps these tests from running in parallel against that
		/// shared host.
		/// </summary>
		public ObjectTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Builds a one-dimensional index along X of the 'board' grid, filling every field so one
		/// value serves the single, limited, excluded and whole-grid types. For example,
		/// Cells(LimitedArea, 0, 1) covers cells 0 and 1 of a 4x1x1 board, and 'to' defaults to 0
		/// for single indexes. Cells(LimitedArea, 3, 2) is also used and still covers cells 2 and
		/// 3, as the 'right all empty' check shows.
		/// </summary>
		private static SchematicGridIndex Cells(GridIndexType type, int from, int to = 0)
		{
			SchematicGridIndex cells = new SchematicGridIndex();
			cells.gridKey = new SchematicString("board");
			cells.type = type;
			// The single index and the area start are the same vector, so an area begins where a
			// single index with the same 'from' would point.
			cells.index = new SchematicVector3(new Vector3(from, 0, 0));
			cells.areaStart = new SchematicVector3(new Vector3(from, 0, 0));
			cells.areaEnd = new SchematicVector3(new Vector3(to, 0, 0));
			return cells;
		}

		// a global variable set from a schematic value of the given type
		private static SchematicChangeVariable Store(string key, VariableType type, BaseData value)
		{
			// Only the global origin and the key are fixed here; the formula test retargets the
			// origin to selected data after calling this.
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.origin = ListVariableOrigin.Global;
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = type;
			// A SchematicFloat goes into floatValue, even for VariableType.Int as the 'gold'
			// change uses it. Any other value is cast to SchematicVector3, so passing some other
			// BaseData type throws an InvalidCastException.
			if(value is SchematicFloat)
			{
				change.variable.floatValue = (SchematicFloat)value;
			}
			else
			{
				change.variable.vector3Value = (SchematicVector3)value;
			}
			return change;
		}

		// the objects in local selected data under the key
		private static SchematicObjectSelection Selected(string key)
		{
			// Reads whatever an earlier node stored under the same key, such as
			// CreateEmptyObjectNode with the dataChange key 'made' or CheckShapeNode with 'near'.
			SchematicObjectSelection selection = new SchematicObjectSelection(SchematicObjectType.SelectedData);
			selection.selectedData = new SchematicSelectedData();
			selection.selectedData.key = new SchematicString(key);
			return selection;
		}

		// the named components of the machine object
		private static SchematicComponentSelection Named(string name)
		{
			// The component is named by its type name, the same string form AddComponentNode takes
			// in componentName, so 'BoxCollider' refers to the collider added earlier in the same
			// schematic.
			SchematicComponentSelection component = new SchematicComponentSelection();
			component.componentName = name;
			return component;
		}

		// nodes in order, each check node followed by a text passing on to a log of it, then on
		private static BaseSchematicNode[] Chain(params object[] items)
		{
			// Links nodes by their index in the returned array, and -1 ends the schematic. A check
			// node followed by a string gets a log node, so success runs the check, then the log,
			// then the next item, while failure skips straight to the next item. Example: Chain(a,
			// check, "ok", b) gives a at 0 with next 1, check at 1 with next 2 and nextFail 3, the
			// log at 2 with next 3, and b at 3 with next -1. A string after any other kind of node
			// fails the cast to BaseSchematicNode.
			System.Collections.Generic.List<BaseSchematicNode> nodes = new System.Collections.Generic.List<BaseSchematicNode>();
			for(int i = 0; i < items.Length; i++)
			{
				BaseSchematicNode node = (BaseSchematicNode)items[i];
				nodes.Add(node);
				// The bounds test keeps a check node that ends the list from reading past the
				// array; such a node, or one without a following text, gets only its next link set
				// below, and nextFail is left untouched.
				if(node is BaseSchematicCheckNode && i + 1 < items.Length && items[i + 1] is string)
				{
					// Success points at the log node about to be added, whose index is the current
					// count; the ++i in the Add consumes the string so the loop does not treat it
					// as a node.
					node.next = nodes.Count;
					nodes.Add(Log((string)items[++i]));
					((BaseSchematicCheckNode)node).nextFail = items.Length > i + 1 ? nodes.Count : -1;
				}
				// Links the last node added (the log, after a check with text) to the index the
				// next item will take, or ends the schematic after the final item. For a check
				// with a text, the fail link set above and this success link through the log both
				// arrive at that same next index.
				nodes[nodes.Count - 1].next = items.Length > i + 1 ? nodes.Count : -1;
			}
			return nodes.ToArray();
		}

		/// <summary>
		/// The object starts as 'Lamp' on layer 4 at (1, 2, 3) and is then renamed, moved to layer
		/// 8 and mounted on the machine object. The assertions therefore find 'Lantern' under the
		/// starter, on layer 8, at (0, 1, 0), which equals the mount's position offset, so the
		/// creation position does not survive the mount. The chain order matters: checkName runs
		/// before the tag is set, and checkTag only follows the tag node.
		/// </summary>
		[Fact]
		public void CreatedObjectIsNamedLayeredAndMountedAndTheChecksSeeIt()
		{
			CreateEmptyObjectNode create = new CreateEmptyObjectNode();
			create.name = new SchematicString("Lamp");
			create.position = new SchematicVector3(new Vector3(1, 2, 3));
			create.layer = new SchematicFloat(4);
			// Storing the new object under 'made' is what lets every later node reach it through
			// Selected("made").
			create.changeSelectedData = true;
			create.dataChange = new SchematicSelectedDataChange();
			create.dataChange.selectedData.key = new SchematicString("made");
			SetObjectNameNode name = new SetObjectNameNode();
			name.value = new SchematicString("Lantern");
			name.usedObject = Selected("made");
			SetObjectNameNode tag = new SetObjectNameNode();
			tag.setTag = true;
			tag.value = new SchematicString("Light");
			tag.usedObject = Selected("made");
			CheckObjectNameNode checkTag = new CheckObjectNameNode();
			checkTag.checkTag = true;
			checkTag.value = new SchematicString("Light");
			checkTag.usedObject = Selected("made");
			SetObjectLayerNode layer = new SetObjectLayerNode();
			layer.layer = new SchematicFloat(8);
			layer.usedObject = Selected("made");
			MountObjectNode mount = new MountObjectNode();
			mount.mount = true;
			mount.usedObject = Selected("made");
			mount.targetObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			mount.mountSettings = new MountSettings();
			mount.mountSettings.positionOffset = new Vector3(0, 1, 0);
			// its radius set to 2 and read back; then reset, which removes the added radius
			ChangeRadiusNode radius = new ChangeRadiusNode();
			radius.radius = new SchematicFloat(2);
			radius.usedObject = Selected("made");
			// The radius value is read when storeRadius runs, which is after the radius node set 2
			// and before reset, so the global 'radius' holds 2 even though the radius is later
			// removed.
			SchematicFloat radiusValue = new SchematicFloat(typeof(SchematicFloat_RadiusType));
			((SchematicFloat_RadiusType)radiusValue.settings).usedObject = Selected("made");
			ChangeVariablesNode storeRadius = new ChangeVariablesNode();
			storeRadius.change.variable = new SchematicChangeVariable[] { Store("radius", VariableType.Float, radiusValue) };
			ChangeRadiusNode reset = new ChangeRadiusNode();
			reset.reset = true;
			reset.usedObject = Selected("made");
			CheckObjectNameNode checkName = new CheckObjectNameNode();
			checkName.value = new SchematicString("Lant");
			checkName.check = StringValueCheck.StartsWith;
			checkName.usedObject = Selected("made");
			CheckObjectLayerNode checkLayer = new CheckObjectLayerNode();
			checkLayer.layer = new SchematicFloat(8);
			checkLayer.usedObject = Selected("made");
			// The machine object's ParentAndChild check is expected to fail, since its text is
			// asserted absent, while the lantern, now a child of the starter, passes the hierarchy
			// check left at its default type.
			CheckObjectHierarchyNode parent = new CheckObjectHierarchyNode();
			parent.checkType = HierarchyCheckType.ParentAndChild;
			parent.usedObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			CheckObjectHierarchyNode child = new CheckObjectHierarchyNode();
			child.usedObject = Selected("made");
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(create, name, layer, mount, radius, storeRadius, reset,
				checkName, "named", tag, checkTag, "tagged", checkLayer, "layered", parent, "machine has parent and child", child, "lantern has parent")));

			Assert.True(TestHost.RunMachines(10));
			// Transform.Find with a plain name searches the direct children, so a hit proves both
			// the rename and the mount under the starter.
			Transform lantern = starter.transform.Find("Lantern");
			Assert.NotNull(lantern);
			Assert.Equal(8, lantern.gameObject.layer);
			Assert.Equal(new Vector3(0, 1, 0), lantern.position);
			Assert.Equal(2, Maki.Game.Variables.GetFloat("radius"));
			// Unity destroys components at the end of the frame, so one step passes before the
			// reset's removal of RadiusComponent can be observed.
			TestHost.Step(1);
			Assert.Null(lantern.GetComponent<RadiusComponent>());
			Assert.True(Logged("named"));
			Assert.True(Logged("tagged"));
			Assert.Equal("Light", lantern.tag);
			Assert.True(Logged("layered"));
			Assert.False(Logged("machine has parent and child"));
			Assert.True(Logged("lantern has parent"));
		}

		/// <summary>
		/// Every node leaves its used object at the default, and the assertions read the components
		/// from the starter, so they all act on the machine object. The EnableComponentNode sets no
		/// flag and the collider ends up disabled, which is why the IsComponentEnableNode after it
		/// fails and 'still enabled' never appears.
		/// </summary>
		[Fact]
		public void ComponentsAreAddedDisabledCheckedAndRemoved()
		{
			AddComponentNode addCollider = new AddComponentNode();
			addCollider.componentName = "BoxCollider";
			AddComponentNode addSource = new AddComponentNode();
			addSource.componentName = "AudioSource";
			EnableComponentNode disable = new EnableComponentNode();
			disable.component = Named("BoxCollider");
			IsComponentEnableNode enabled = new IsComponentEnableNode();
			enabled.component = Named("BoxCollider");
			RemoveComponentNode remove = new RemoveComponentNode();
			remove.component = Named("AudioSource");
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(addCollider, addSource, disable,
				enabled, "still enabled", remove)));

			Assert.True(TestHost.RunMachines(10));
			// Lets the frame end so the AudioSource removed by the last node is actually destroyed
			// before it is looked up.
			TestHost.Step(1);
			BoxCollider collider = starter.GetComponent<BoxCollider>();
			Assert.NotNull(collider);
			Assert.False(collider.enabled);
			Assert.False(Logged("still enabled"));
			// Unity's overloaded == also treats destroyed or missing components as null, unlike
			// Assert.Null, which only checks the reference.
			Assert.True(starter.GetComponent<AudioSource>() == null);
		}

		/// <summary>
		/// Uses a BoxCollider of Unity's default unit size, so each face lies 0.5 from the
		/// position; the cast and overlap distances below are derived from that half size.
		/// </summary>
		private static GameObject Solid(string name, Vector3 position)
		{
			GameObject solid = new GameObject(name);
			solid.transform.position = position;
			solid.AddComponent<BoxCollider>();
			return solid;
		}

		/// <summary>
		/// The wall's collider spans z 4.5 to 5.5, and the pillar's spans z 8.5 to 9.5. The 3D
		/// casts leave their direction at the default, and the expected distances show it runs
		/// along +z. The crate has only a 2D collider at x 3, for the 2D nodes. A cast distance is
		/// the near face minus the shape's radius or half width, measured from the origin.
		/// </summary>
		[Fact]
		public void ShapeCastsAndOverlapsFindTheSceneCollidersAndStoreTheirHits()
		{
			Solid("Wall", new Vector3(0, 0, 5));
			GameObject pillar = Solid("Pillar", new Vector3(0, 0, 9));
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(3, 0, 0);
			crate.AddComponent<BoxCollider2D>();
			// a sphere of radius 0.5 cast ahead meets the wall's near face (z 4.5) after 4
			ShapecastNode sphere = new ShapecastNode();
			sphere.shapeType = ShapeCastType.Sphere3D;
			sphere.sphereOrigin = new SchematicVector3(Vector3.zero);
			sphere.sphereRadius = new SchematicFloat(0.5f);
			sphere.storeVariables.storeDistance = true;
			sphere.storeVariables.distanceKey = new SchematicString("sphere");
			// a capsule cast ahead hitting all: both distances into the global list
			ShapecastNode capsule = new ShapecastNode();
			capsule.capsulePoint1 = new SchematicVector3(Vector3.zero);
			capsule.capsulePoint2 = new SchematicVector3(new Vector3(0, 1, 0));
			capsule.capsuleRadius = new SchematicFloat(0.5f);
			capsule.all = true;
			// An origin object left at its defaults is what sends the all-hits results into the
			// global float list 'capsule' read back through Variables.Lists.
			capsule.allVariableOrigin = new SchematicVariableOrigin();
			capsule.storeVariables.storeDistance = true;
			capsule.storeVariables.distanceKey = new SchematicString("capsule");
			// a 1x1 box cast right meets the 2D crate after 2
			ShapecastNode box = new ShapecastNode();
			// The crate's default 1x1 collider starts at x 2.5 and the box's half width is 0.5,
			// giving the distance 2.
			box.shapeType = ShapeCastType.Box2D;
			box.boxOrigin = new SchematicVector3(Vector3.zero);
			box.boxSize = new SchematicVector3(Vector3.one);
			box.boxAngle = new SchematicFloat(0);
			box.direction = new SchematicVector3(Vector3.right);
			box.storeVariables.storeDistance = true;
			box.storeVariables.distanceKey = new SchematicString("box");
			// the collider overlapping a sphere at the pillar goes into selected data and is renamed
			CheckShapeNode overlap = new CheckShapeNode();
			// The sphere at z 10 with radius 1 reaches down to z 9, inside the pillar's 8.5 to
			// 9.5, while the wall ends at 5.5. So only the pillar lands under 'near', and it is
			// the object renamed 'Found'.
			overlap.shapeType = ShapeCheckType.Sphere3D;
			overlap.sphereOrigin = new SchematicVector3(new Vector3(0, 0, 10));
			overlap.sphereRadius = new SchematicFloat(1);
			overlap.useObjectChange = UsedObjectChange.SelectedData;
			overlap.dataChange = new SchematicSelectedDataChange();
			overlap.dataChange.selectedData.key = new SchematicString("near");
			SetObjectNameNode name = new SetObjectNameNode();
			name.value = new SchematicString("Found");
			name.usedObject = Selected("near");
			// all 2D colliders within a circle round the crate into selected data, renamed too
			CheckShapeNode circle = new CheckShapeNode();
			// The circle at x 3.5 with radius 0.5 spans x 3 to 4 and overlaps the crate's collider
			// from 2.5 to 3.5.
			circle.shapeType = ShapeCheckType.Circle2D;
			circle.circleOrigin = new SchematicVector3(new Vector3(3.5f, 0, 0));
			circle.circleRadius = new SchematicFloat(0.5f);
			circle.all = true;
			circle.useObjectChange = UsedObjectChange.SelectedData;
			circle.dataChange = new SchematicSelectedDataChange();
			circle.dataChange.selectedData.key = new SchematicString("crates");
			SetObjectNameNode crateName = new SetObjectNameNode();
			crateName.value = new SchematicString("Crate Found");
			crateName.usedObject = Selected("crates");
			// nothing within a capsule far behind
			CheckShapeNode empty = new CheckShapeNode();
			// Nothing lies near z -20, so this check fails and 'behind' must stay absent; like the
			// capsule cast, it leaves the shape type at its default.
			empty.capsulePoint1 = new SchematicVector3(new Vector3(0, 0, -20));
			empty.capsulePoint2 = new SchematicVector3(new Vector3(0, 1, -20));
			empty.capsuleRadius = new SchematicFloat(0.5f);
			TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(sphere, "sphere hit", capsule, "capsule hit",
				box, "box hit", overlap, "overlapped", name, circle, "circled", crateName, empty, "behind")));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(4, Maki.Game.Variables.GetFloat("sphere"), 3);
			// The hits are sorted and rounded to three places, so the assertion does not depend on
			// the order in which physics reports them or on tiny float error.
			Assert.Equal(new float[] { 4, 8 }, Maki.Game.Variables.Lists.GetFloat("capsule").OrderBy(f => f).Select(f => (float)System.Math.Round(f, 3)));
			Assert.Equal(2, Maki.Game.Variables.GetFloat("box"), 3);
			Assert.Equal("Found", pillar.name);
			Assert.Equal("Crate Found", crate.name);
			foreach(string text in new string[] { "sphere hit", "capsule hit", "box hit", "overlapped", "circled" })
			{
				Assert.True(Logged(text), text);
			}
			Assert.False(Logged("behind"));
		}

		/// <summary>
		/// The starter's BoxCollider starts at Unity's unit size. It is made a trigger and expanded
		/// by one on each axis, giving the size (2, 2, 2) that is asserted both on the collider and
		/// as the stored 'bounds'. The rock, a unit box at x 1.4, is parented under the starter
		/// after booting so the nodes can find it by the child name 'Rock'.
		/// </summary>
		[Fact]
		public void ColliderNodesMakeATriggerExpandItAndStoreAndCheckItsBounds()
		{
			GameObject rock = Solid("Rock", new Vector3(1.4f, 0, 0));
			ColliderChangeTriggerNode trigger = new ColliderChangeTriggerNode();
			trigger.isTrigger = new SchematicBool();
			((SchematicBool_ValueType)trigger.isTrigger.settings).value = true;
			ColliderCheckTriggerNode isTrigger = new ColliderCheckTriggerNode();
			ColliderExpandNode expand = new ColliderExpandNode();
			expand.vector3Value = new SchematicVector3(Vector3.one);
			// With useDeltaTime off, the whole vector is added at once: 1 + 1 gives 2 per axis, as
			// the assertion on box.size shows.
			expand.useDeltaTime = false;
			StoreColliderBoundsNode store = new StoreColliderBoundsNode();
			store.variable.key = new SchematicString("bounds");
			store.type = BoundsValueType.Size;
			InColliderBoundsNode inside = new InColliderBoundsNode();
			// The expanded box reaches 1 to each side of its centre, so x 0.9 lies inside it and
			// 'inside' is logged.
			inside.value = new SchematicVector3(new Vector3(0.9f, 0, 0));
			ColliderIntersectBoundsNode intersect = new ColliderIntersectBoundsNode();
			// The rock's box spans x 0.9 to 1.9 and overlaps the expanded box, which ends at x 1.
			intersect.boundsObject.childName = "Rock";
			// a ray from above the rock down to below it crosses its bounds
			ColliderIntersectRayNode ray = new ColliderIntersectRayNode();
			ray.usedObject.childName = "Rock";
			ray.start = new SchematicVector3(new Vector3(1.4f, 5, 0));
			// With useAsPosition set, the direction is treated as a target point, so the ray runs
			// from (1.4, 5, 0) straight down to (1.4, -5, 0) through the rock's column.
			ray.useAsPosition = true;
			ray.direction = new SchematicVector3(new Vector3(1.4f, -5, 0));
			// layers 8 and 9 stop colliding; the check reads it the other way round and stores it
			IgnoreLayerCollisionNode ignore = new IgnoreLayerCollisionNode();
			ignore.layer = new SchematicFloat(8);
			ignore.layer2 = new SchematicFloat(9);
			((SchematicBool_ValueType)ignore.ignore.settings).value = true;
			CheckIgnoreLayerCollisionNode ignored = new CheckIgnoreLayerCollisionNode();
			// Unity's layer collision matrix is symmetric, so asking about 9 against 8 sees the
			// setting made for 8 against 9. With store on, the result also lands in the global
			// bool 'layers ignored'.
			ignored.layer = new SchematicFloat(9);
			ignored.layer2 = new SchematicFloat(8);
			ignored.store = true;
			ignored.variable = Global("layers ignored");
			// the start schematic runs in the starter's Awake: it waits a frame for the collider
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(Wait(0.01f), trigger, isTrigger, "trigger",
				expand, store, inside, "inside", intersect, "intersects", ray, "ray crosses", ignore, ignored, "layers ignored")));
			// These are added after Boot returned; the start schematic is already waiting on its
			// opening Wait and finds the collider and the child when it resumes.
			BoxCollider box = starter.gameObject.AddComponent<BoxCollider>();
			rock.transform.SetParent(starter.transform);

			Assert.True(TestHost.RunMachines(10));
			Assert.True(box.isTrigger);
			Assert.Equal(new Vector3(2, 2, 2), box.size);
			Assert.Equal(new Vector3(2, 2, 2), Maki.Game.Variables.GetVector3("bounds"));
			Assert.True(Logged("trigger"));
			Assert.True(Logged("inside"));
			Assert.True(Logged("intersects"));
			Assert.True(Logged("ray crosses"));
			Assert.True(Logged("layers ignored"));
			Assert.True(Maki.Game.Variables.GetBool("layers ignored"));
		}

		// a registered asset as the data names it
		private static T Asset<T>(T asset, string name) where T : Object
		{
			// Renames the asset and registers it under the same name, returning it so that
			// creation and registration fit in one expression. The material test relies on that
			// name when it strips Unity's ' (Instance)' suffix.
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		// objects found into selected data give their one component under the default single scope
		[Fact]
		public void SelectedDataObjectsGiveTheirComponentInASingleScope()
		{
			// Both lamps exist before Boot, where the start schematic searches for them at once
			// without a wait, and Boot gets null instead of a project here. The assertion over
			// every lamp shows that the one range node reached both objects stored under 'lamps'.
			Light[] lamps = new Light[] { new GameObject("Lamp A", typeof(Light)).GetComponent<Light>(), new GameObject("Lamp B", typeof(Light)).GetComponent<Light>() };
			ChangeLightFloatNode range = new ChangeLightFloatNode();
			range.type = LightFloatType.Range;
			range.value = new SchematicFloat(7);
			range.usedObject = CheckTests.Stored("lamps");
			TestHost.Boot(null, TestHost.Schematic(CheckTests.Search(FindObjectType.Component, "Light", "lamps"), range));

			Assert.True(TestHost.RunMachines(10));
			Assert.All(lamps, lamp => Assert.Equal(7, lamp.range));
		}

		/// <summary>
		/// The Light, MeshRenderer and 'Icon' child are added after booting, behind the opening
		/// wait. The light's red colour set then becomes the start of the fade. Nodes without a
		/// child name act on the machine object; the sprite, sorting, tint and icon visibility
		/// nodes point at 'Icon'.
		/// </summary>
		[Fact]
		public void LightRendererMaterialAndSpriteNodesChangeTheirComponents()
		{
			Material glass = Asset(new Material(), "Glass");
			Sprite star = Asset(Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero), "Star");
			Texture2D cookie = Asset(new Texture2D(2, 2), "Cookie");
			ChangeLightFloatNode intensity = new ChangeLightFloatNode();
			// The float type is left at its default, and the assertions show it changes the
			// intensity to 3.
			intensity.value = new SchematicFloat(3);
			ChangeLightModeNode mode = new ChangeLightModeNode();
			mode.lightType = LightType.Point;
			LightCullingMaskNode mask = new LightCullingMaskNode();
			mask.cullingMask = new SchematicFloat(5);
			ChangeLightCookieNode lightCookie = new ChangeLightCookieNode();
			((ReferenceAssetSource<Texture>)lightCookie.texture.texture.settings).asset = cookie;
			ChangeMaterialNode material = new ChangeMaterialNode();
			((ReferenceAssetSource<Material>)material.material.material.settings).asset = glass;
			MaterialColorNode color = new MaterialColorNode();
			color.color = Color.red;
			ChangeSpriteNode sprite = new ChangeSpriteNode();
			((ReferenceAssetSource<Sprite>)sprite.sprite.sprite.settings).asset = star;
			sprite.usedObject.childName = "Icon";
			ChangeSortingLayerNode sorting = new ChangeSortingLayerNode();
			sorting.changeLayer = false;
			sorting.changeOrder = true;
			sorting.order = new SchematicFloat(7);
			sorting.usedObject.childName = "Icon";
			MaterialTextureNode texture = new MaterialTextureNode();
			((ReferenceAssetSource<Texture>)texture.texture.texture.settings).asset = cookie;
			MaterialTextureOffsetNode offset = new MaterialTextureOffsetNode();
			offset.offset = new SchematicVector3(new Vector3(0.25f, 0.5f, 0));
			// the main camera sees the mesh; the icon behind it is out of its viewport
			IsVisibleNode seen = new IsVisibleNode();
			IsVisibleNode iconSeen = new IsVisibleNode();
			iconSeen.customCheck = true;
			iconSeen.check = new VisibilityCheck();
			iconSeen.check.type = VisibilityCheckType.CameraViewport;
			iconSeen.usedObject.childName = "Icon";
			// the mesh blinks invisible for 0.3 s while the schematic goes on
			ObjectBlinkVisibleNode blink = new ObjectBlinkVisibleNode();
			blink.blinkCount = new SchematicFloat(1);
			blink.invisibleTime = new SchematicFloat(0.3f);
			blink.waitBetween = false;
			// the sprite tinted green at once, the light's colour faded to blue over a second
			ChangeColorNode tint = new ChangeColorNode();
			tint.color = Color.green;
			tint.usedObject.childName = "Icon";
			ChangeColorNode fade = new ChangeColorNode();
			fade.type = ColorChangeType.Light;
			fade.fadeType = FadeType.Fade;
			fade.fadeSettings = new SchematicFadeColorSettings();
			fade.fadeSettings.time = new SchematicFloat(1);
			fade.fadeSettings.endColor = Color.blue;
			// Because the fade waits, the schematic holds on this node until the light is fully
			// blue, and the final colour assertion follows running the machines out.
			fade.wait = true;
			GameObject view = new GameObject("Main Camera");
			// The MainCamera tag is what makes Camera.main return this camera.
			view.tag = "MainCamera";
			view.transform.position = new Vector3(0, 0, -10);
			view.AddComponent<Camera>();
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(Wait(0.01f), intensity, mode, mask,
				lightCookie, material, color, texture, offset, sprite, sorting, seen, "seen", iconSeen, "icon seen", blink, tint, fade)));
			Light light = starter.gameObject.AddComponent<Light>();
			MeshRenderer renderer = starter.gameObject.AddComponent<MeshRenderer>();
			GameObject icon = new GameObject("Icon");
			icon.transform.SetParent(starter.transform);
			icon.transform.position = new Vector3(0, 0, -20);
			SpriteRenderer iconRenderer = icon.AddComponent<SpriteRenderer>();

			light.color = Color.red;

			// Ten steps in, the blink has the renderer off. After 22 more, the 0.3 s invisible
			// time is over and the one-second fade from red to blue is near its middle, so red has
			// fallen and blue risen to about 0.5 each.
			TestHost.Step(10);
			Assert.False(renderer.enabled);
			TestHost.Step(22);
			Assert.True(renderer.enabled);
			Assert.InRange(light.color.r, 0.4f, 0.6f);
			Assert.InRange(light.color.b, 0.4f, 0.6f);
			Assert.True(TestHost.RunMachines(40));
			Assert.Equal(Color.blue, light.color);
			Assert.Equal(3, light.intensity);
			Assert.Equal(LightType.Point, light.type);
			Assert.Equal(5, light.cullingMask);
			Assert.Same(cookie, light.cookie);
			// Reading renderer.material returns an instance copy whose name has ' (Instance)'
			// appended, so the suffix is stripped before comparing with 'Glass'.
			Assert.Equal("Glass", renderer.material.name.Replace(" (Instance)", ""));
			// '_Color' and '_MainTex' are the standard shader property names, and the colour,
			// texture and offset nodes are checked against them.
			Assert.Equal(Color.red, renderer.material.GetColor("_Color"));
			Assert.Same(star, iconRenderer.sprite);
			Assert.Equal(7, iconRenderer.sortingOrder);
			Assert.Equal(Color.green, iconRenderer.color);
			Assert.True(Logged("seen"));
			Assert.False(Logged("icon seen"));
			Assert.Same(cookie, renderer.material.GetTexture("_MainTex"));
			Assert.Equal(new Vector2(0.25f, 0.5f), renderer.material.GetTextureOffset("_MainTex"));
		}

		/// <summary>
		/// Only the key is set, and the other fields keep their defaults. The tests read these
		/// values back as global variables through Maki.Game.Variables.
		/// </summary>
		private static SchematicVariableSet Global(string key)
		{
			SchematicVariableSet variable = new SchematicVariableSet();
			variable.key = new SchematicString(key);
			return variable;
		}

		/// <summary>
		/// The Animation, Animator and PlayableDirector are added to the starter after booting,
		/// behind the opening wait, and the nodes use it by default. The stored numbers trace as
		/// follows: 'walk' is the 2 s clip at speed 2, so 1. 'run' is the clip's own 3 s, even
		/// though the animator's speed is set to 1.5 afterwards. 'duration' is the 10 s the
		/// cutscene asset was made with.
		/// </summary>
		[Fact]
		public void LegacyAnimationMecanimAndPlayableDirectorNodesPlayChangeAndStoreTheirValues()
		{
			PlayableAsset timeline = Asset(EngineHost.CreatePlayableAsset("Cutscene", 10), "Cutscene");
			// legacy: 'Walk' (2 s) at double speed, its duration stored; then its time set and stored
			PlayLegacyAnimationNode walk = new PlayLegacyAnimationNode();
			walk.legacy.name = new SchematicString("Walk");
			walk.legacy.setSpeed = true;
			walk.legacy.speed = new SchematicFloat(2);
			walk.storeDuration.store = true;
			walk.storeDuration.variable = Global("walk");
			LegacyIsAnimationPlayingNode walking = new LegacyIsAnimationPlayingNode();
			walking.name = new SchematicString("Walk");
			LegacyAnimationTimeNode walkTime = new LegacyAnimationTimeNode();
			walkTime.name = new SchematicString("Walk");
			// The time is set once Walk plays, and storeWalk reads the same clip's time back right
			// after, so 'walk time' holds 0.5.
			walkTime.time = new SchematicFloat(0.5f);
			LegacyStoreAnimationValueNode storeWalk = new LegacyStoreAnimationValueNode();
			storeWalk.name = new SchematicString("Walk");
			storeWalk.valueType = AnimationClipValue.Time;
			storeWalk.variable = Global("walk time");
			// mecanim: 'Run' (3 s) played with the float parameter 'speed' 4; the animator's speed 1.5
			PlayMecanimAnimationNode run = new PlayMecanimAnimationNode();
			run.playMode = MecanimPlayMode.Play;
			run.name = "Run";
			// The AnimationClip duration type takes the clip length, which is why 'run' is 3 and
			// not scaled by the animator speed of 1.5 that follows.
			run.durationType = MecanimDurationType.AnimationClip;
			run.storeDuration.store = true;
			run.storeDuration.variable = Global("run");
			SchematicMecanimParameter speed = new SchematicMecanimParameter();
			speed.name = new SchematicString("speed");
			speed.type = MecanimParameterType.Float;
			speed.floatValue = new SchematicFloat(4);
			run.parameter = new SchematicMecanimParameter[] { speed };
			MecanimAnimatorSpeedNode animatorSpeed = new MecanimAnimatorSpeedNode();
			animatorSpeed.speed = new SchematicFloat(1.5f);
			MecanimStoreParameterNode storeSpeed = new MecanimStoreParameterNode();
			storeSpeed.name = new SchematicString("speed");
			storeSpeed.type = MecanimGetParameterType.Float;
			storeSpeed.variable = Global("speed");
			MecanimAnimatorLayerWeightNode weight = new MecanimAnimatorLayerWeightNode();
			weight.layer = new SchematicFloat(1);
			weight.weight = new SchematicFloat(0.25f);
			// the left hand's IK goal set and read back
			MecanimAnimatorSetVector3Node setHand = new MecanimAnimatorSetVector3Node();
			setHand.type = MecanimVector3Type.IKPosition;
			setHand.goal = AvatarIKGoal.LeftHand;
			setHand.value = new SchematicVector3(new Vector3(1, 2, 3));
			MecanimAnimatorGetVector3Node getHand = new MecanimAnimatorGetVector3Node();
			getHand.type = MecanimGetVector3Type.IKPosition;
			getHand.goal = AvatarIKGoal.LeftHand;
			getHand.variable = Global("hand");
			// playables: the cutscene played from 2 s, looping, its duration stored
			ChangePlayableDirectorStateNode play = new ChangePlayableDirectorStateNode();
			play.setPlayableAsset = true;
			play.playableAsset = timeline;
			ChangePlayableDirectorTimeNode from = new ChangePlayableDirectorTimeNode();
			// The director starts from 2 s, and 30 steps later its time is asserted between 2.4
			// and 2.6, which puts those steps at about half a second.
			from.value = new SchematicFloat(2);
			ChangePlayableDirectorWrapModeNode loop = new ChangePlayableDirectorWrapModeNode();
			loop.mode = DirectorWrapMode.Loop;
			IsPlayableDirectorPlayingNode playing = new IsPlayableDirectorPlayingNode();
			StoreDirectorTimeNode duration = new StoreDirectorTimeNode();
			duration.timeType = PlayableDirectorTimeType.Duration;
			duration.variable = Global("duration");
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(Chain(Wait(0.01f), walk, walking, "walking",
				walkTime, storeWalk, run, animatorSpeed, storeSpeed, weight, setHand, getHand, play, from, loop, playing, "directing", duration)));
			Animation animation = starter.gameObject.AddComponent<Animation>();
			animation.AddClip(EngineHost.CreateAnimationClip("Walk", 2, WrapMode.Loop), "Walk");
			Animator animator = starter.gameObject.AddComponent<Animator>();
			animator.runtimeAnimatorController = EngineHost.CreateAnimatorController("Hero", EngineHost.CreateAnimationClip("Run", 3, WrapMode.Loop));
			PlayableDirector director = starter.gameObject.AddComponent<PlayableDirector>();

			// The cutscene is far from its 10 s end at that point.
			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(1, Maki.Game.Variables.GetFloat("walk"), 3);
			Assert.Equal(0.5f, Maki.Game.Variables.GetFloat("walk time"), 3);
			Assert.Equal(3, Maki.Game.Variables.GetFloat("run"), 3);
			Assert.Equal(4, Maki.Game.Variables.GetFloat("speed"), 3);
			Assert.Equal(1.5f, animator.speed);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
			Assert.Equal(0.25f, animator.GetLayerWeight(1));
			Assert.Equal(new Vector3(1, 2, 3), Maki.Game.Variables.GetVector3("hand"));
			Assert.Equal(DirectorWrapMode.Loop, director.extrapolationMode);
			Assert.Equal(10, Maki.Game.Variables.GetFloat("duration"), 3);
			Assert.True(Logged("walking"));
			Assert.True(Logged("directing"));
			Assert.Same(timeline, director.playableAsset);
			TestHost.Step(30);
			Assert.InRange(director.time, 2.4, 2.6);
		}

		/// <summary>
		/// Two state behaviours on the 'Run' state each start a schematic, one on enter and one on
		/// exit. After 4 steps only the enter has fired. The Idle play comes 0.1 s after Run, so
		/// within 10 more steps Run has been left and the exit fires.
		/// </summary>
		[Fact]
		public void PlayMecanimAnimationEntersAndExitsTheStatesMachines()
		{
			// 'Run' played, then 'Idle' played: the machines on 'Run' start on its enter and exit
			PlayMecanimAnimationNode run = new PlayMecanimAnimationNode();
			run.playMode = MecanimPlayMode.Play;
			run.name = "Run";
			PlayMecanimAnimationNode idle = new PlayMecanimAnimationNode();
			idle.playMode = MecanimPlayMode.Play;
			idle.name = "Idle";
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0.01f), run, Wait(0.1f), idle));
			// The controller gets both behaviours before it is handed to the Animator, which is
			// only added after booting, behind the opening wait.
			RuntimeAnimatorController controller = EngineHost.CreateAnimatorController("Hero");
			AnimationStateMachineComponent entered = ScriptableObject.CreateInstance<AnimationStateMachineComponent>();
			entered.startSetting.isStateEnter = true;
			entered.assetSetting.schematicAsset = TestHost.Schematic(Log("run entered"));
			AnimationStateMachineComponent exited = ScriptableObject.CreateInstance<AnimationStateMachineComponent>();
			exited.startSetting.isStateExit = true;
			exited.assetSetting.schematicAsset = TestHost.Schematic(Log("run exited"));
			controller.AddStateBehaviour(0, "Run", entered);
			controller.AddStateBehaviour(0, "Run", exited);
			starter.gameObject.AddComponent<Animator>().runtimeAnimatorController = controller;

			TestHost.Step(4);
			Assert.True(Logged("run entered"));
			Assert.False(Logged("run exited"));
			TestHost.Step(10);
			Assert.True(Logged("run exited"));
		}

		/// <summary>
		/// The terrain is 32 units in x and z, so terrain space divides by that size: (16, 0, 8)
		/// becomes (0.5, 0, 0.25). The middle (16, 0, 16) is raised by 6 at exactly one heightmap
		/// sample, (16, 16), while its neighbour (15, 16) stays 0. The alphamap is read at sample
		/// (8, 8), the one the middle's change lands on.
		/// </summary>
		[Fact]
		public void TerrainNodesCheckTransformAndChangeHeightsAndTextures()
		{
			Texture2D grass = Asset(new Texture2D(2, 2), "Grass");
			Texture2D sand = Asset(new Texture2D(2, 2), "Sand");
			TerrainData data = new TerrainData();
			data.size = new Vector3(32, 60, 32);
			data.splatPrototypes = new SplatPrototype[] { new SplatPrototype { texture = grass }, new SplatPrototype { texture = sand } };
			Vector3 middle = new Vector3(16, 0, 16);
			IsTerrainNode isTerrain = new IsTerrainNode();
			IsInTerrainSpaceNode inSpace = new IsInTerrainSpaceNode();
			inSpace.position = new SchematicVector3(middle);
			TransformTerrainSpaceNode transform = new TransformTerrainSpaceNode();
			transform.variable = Global("terrain position");
			transform.position = new SchematicVector3(new Vector3(16, 0, 8));
			// the middle raised by 6 and turned from grass to sand
			ChangeTerrainHeightNode height = new ChangeTerrainHeightNode();
			height.position = new SchematicVector3(middle);
			height.height = new SchematicFloat(6);
			ChangeTerrainAlphaMapNode toSand = new ChangeTerrainAlphaMapNode();
			toSand.position = new SchematicVector3(middle);
			toSand.textureIndex = new SchematicFloat(1);
			toSand.alpha = new SchematicFloat(1);
			ChangeTerrainAlphaMapNode noGrass = new ChangeTerrainAlphaMapNode();
			noGrass.position = new SchematicVector3(middle);
			// The texture index stays at its default, which the alphamap assertion shows is 0, the
			// grass layer, so together with toSand the middle ends as grass 0 and sand 1.
			noGrass.alpha = new SchematicFloat(0);
			TerrainTextureForkNode fork = new TerrainTextureForkNode();
			fork.position = new SchematicVector3(middle);
			SchematicTextureCheck isSand = new SchematicTextureCheck();
			((ReferenceAssetSource<Texture>)isSand.texture.texture.settings).asset = sand;
			fork.textureCheck = new SchematicTextureCheck[] { isSand };
			UnityConsoleNode notSand = Log("not sand");
			// Chain links fork to notSand and notSand on to the sand log.
			BaseSchematicNode[] nodes = Chain(Wait(0.01f), isTerrain, "terrain", inSpace, "in terrain", transform, height, toSand, noGrass, fork, notSand, Log("sand"));
			// Cut off here so the 'not sand' branch ends instead of running on into the 'sand'
			// log.
			notSand.next = -1;
			// The last index holds the 'sand' log, the target when the fork finds sand at the
			// middle; only one of the two texts can appear.
			isSand.next = nodes.Length - 1;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Linked(nodes));
			// The terrain shares 'data', so the heights and alphamaps the nodes change are read
			// straight from it below.
			starter.gameObject.AddComponent<Terrain>().terrainData = data;

			Assert.True(TestHost.RunMachines(10));
			Assert.True(Logged("terrain"));
			Assert.True(Logged("in terrain"));
			Assert.Equal(new Vector3(0.5f, 0, 0.25f), Maki.Game.Variables.GetVector3("terrain position"));
			Assert.Equal(6, data.GetHeight(16, 16), 3);
			Assert.Equal(0, data.GetHeight(15, 16));
			float[,,] alphas = data.GetAlphamaps(8, 8, 1, 1);
			Assert.Equal(new float[] { 0, 1 }, new float[] { alphas[0, 0, 0], alphas[0, 0, 1] });
			Assert.True(Logged("sand"));
			Assert.False(Logged("not sand"));
		}

		/// <summary>
		/// The formula's node takes the variables of the object in the board's last cell and puts
		/// them into the selected data 'picked', which the schematic's 'gold' change then targets.
		/// In a 3x1x1 board, the max index is (2, 0, 0), the very cell the chest was set into.
		/// </summary>
		[Fact]
		public void FormulaPicksTheVariablesOfTheObjectInTheGridsLastCell()
		{
			// the formula selects the variables of the object in cell 'Grid Max Index(board)'
			Makinom.Formulas.Nodes.SelectVariableHandlersNode select = new Makinom.Formulas.Nodes.SelectVariableHandlersNode();
			select.dataChange.selectedData.key = new Makinom.Formulas.FormulaString("picked");
			select.variable.origin = VariableOrigin.Object;
			select.variable.fromObject = new Makinom.Formulas.FormulaObjectSelection();
			select.variable.fromObject.type = FormulaObjectType.GridCell;
			select.variable.fromObject.gridIndex = new Makinom.Formulas.FormulaGridIndex();
			select.variable.fromObject.gridIndex.gridKey = new Makinom.Formulas.FormulaString("board");
			Makinom.Formulas.FormulaVector3 last = new Makinom.Formulas.FormulaVector3();
			last.type = typeof(Makinom.Formulas.FormulaVector3_GridMaxIndexType).ToString();
			last.EditorAutoSetup("settings");
			((Makinom.Formulas.FormulaVector3_GridMaxIndexType)last.settings).gridKey = new Makinom.Formulas.FormulaString("board");
			select.variable.fromObject.gridIndex.index = last;
			Makinom.Formulas.Formula picking = new Makinom.Formulas.Formula("Picking");
			picking.node = new Makinom.Formulas.Nodes.BaseFormulaNode[] { select };
			FormulasSettings formulas = new FormulasSettings(null);
			// 'Default' at index 0 puts 'Picking' at index 1, the formulaID given to the float
			// value below.
			formulas.data = new Makinom.Formulas.Formula[] { new Makinom.Formulas.Formula("Default"), picking };
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(3, 1, 1));
			SetGridCellNode set = new SetGridCellNode();
			set.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			set.usedObject.childName = "Chest";
			// the schematic's float value runs the formula, then sets 'gold' of what it picked
			SchematicFloat formula = new SchematicFloat(typeof(SchematicFloat_FormulaType));
			((SchematicFloat_FormulaType)formula.settings).formulaID = 1;
			SchematicChangeVariable gold = Store("gold", VariableType.Int, new SchematicFloat(9));
			// Store supplies the key, the int type and the value 9 in the float slot; the origin
			// is then switched from global to the selected data 'picked'.
			gold.variable.variable.origin = ListVariableOrigin.SelectedData;
			gold.variable.variable.selectedData = new SchematicSelectedData();
			gold.variable.variable.selectedData.key = new SchematicString("picked");
			ChangeVariablesNode change = new ChangeVariablesNode();
			// The formula entry is listed before 'gold', so running the formula and selecting the
			// chest's variables comes before the change that writes into that selection; the
			// 'formula' value itself is not checked.
			change.change.variable = new SchematicChangeVariable[] { Store("formula", VariableType.Float, formula), gold };
			// The formulas settings go into the project so formulaID 1 can be found, and the chest
			// is created after booting, behind the opening wait.
			GameStarter starter = TestHost.Boot(TestHost.Project(formulas), TestHost.Schematic(Wait(0.01f), create, set, change));
			GameObject box = new GameObject("Chest");
			box.transform.SetParent(starter.transform);
			ObjectVariablesComponent chest = box.AddComponent<ObjectVariablesComponent>();

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(9, chest.Handler.GetInt("gold"));
		}

		/// <summary>
		/// Cell i of this board sits at x 10 + 2i, so cell 2 is at x 14. After the nodes run, the
		/// coin from cell 0 is removed, and the coin from cell 1 sits hidden in cell 2. The value
		/// and check nodes after that read this final state.
		/// </summary>
		[Fact]
		public void GridCellsAreFilledMovedBlockedHiddenRemovedAndReadByGridValues()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			// 0: a 4x1x1 grid at (10, 0, 0), cells 2 apart; 1: coins into cells 0 and 1; 2: block cell 3
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(4, 1, 1));
			create.position = new SchematicVector3(new Vector3(10, 0, 0));
			create.cellPosition = new SchematicVector3(new Vector3(2, 0, 0));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.LimitedArea, 0, 1);
			BlockGridCellsNode block = new BlockGridCellsNode();
			block.blocked = true;
			block.gridIndex = Cells(GridIndexType.SingleIndex, 3);
			// 3: each assigned cell one up into an empty one: cell 1 to 2 (0 is kept by 1, 3 is blocked)
			MoveGridCellNode move = new MoveGridCellNode();
			move.indexChange = new SchematicVector3(new Vector3(1, 0, 0));
			move.movingCell = GridCellMode.Assigned;
			move.targetCell = GridCellMode.Empty;
			move.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			// 4: hide cell 2; 5: remove cell 0's coin
			HideGridCellsNode hide = new HideGridCellsNode();
			hide.hide = true;
			hide.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			RemoveGridCellNode remove = new RemoveGridCellNode();
			remove.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			// 6: the grid's values into global variables
			SchematicFloat size = new SchematicFloat(typeof(SchematicFloat_GridSizeType));
			((SchematicFloat_GridSizeType)size.settings).gridKey = new SchematicString("board");
			SchematicFloat maxIndex = new SchematicFloat(typeof(SchematicFloat_GridMaxIndexType));
			((SchematicFloat_GridMaxIndexType)maxIndex.settings).gridKey = new SchematicString("board");
			SchematicVector3 cellPosition = new SchematicVector3(typeof(SchematicVector3_GridCellPositionType));
			((SchematicVector3_GridCellPositionType)cellPosition.settings).gridIndex = Cells(GridIndexType.SingleIndex, 2);
			SchematicVector3 objectIndex = new SchematicVector3(typeof(SchematicVector3_GridObjectIndexType));
			SchematicVector3_GridObjectIndexType byObject = (SchematicVector3_GridObjectIndexType)objectIndex.settings;
			byObject.gridKey = new SchematicString("board");
			byObject.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			ChangeVariablesNode values = new ChangeVariablesNode();
			values.change.variable = new SchematicChangeVariable[]
			{
				Store("size", VariableType.Float, size),
				Store("max", VariableType.Float, maxIndex),
				Store("cell", VariableType.Vector3, cellPosition),
				Store("found", VariableType.Vector3, objectIndex),
			};
			// 7..: the checks, each logging when it passes
			GridExistsNode exists = new GridExistsNode();
			exists.gridKey = new SchematicString("board");
			IsGridCellBlockedNode blocked = new IsGridCellBlockedNode();
			blocked.gridIndex = Cells(GridIndexType.SingleIndex, 3);
			IsGridCellHiddenNode hidden = new IsGridCellHiddenNode();
			hidden.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			IsGridCellEmptyNode empty = new IsGridCellEmptyNode();
			empty.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			CanMoveGridCellNode canMove = new CanMoveGridCellNode();
			// Moving assigned cells one down into empty ones is possible at this point, since the
			// coin in cell 2 has the emptied cell 1 below it.
			canMove.indexChange = new SchematicVector3(new Vector3(-1, 0, 0));
			canMove.movingCell = GridCellMode.Assigned;
			canMove.targetCell = GridCellMode.Empty;
			canMove.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			IsGridCellObjectNode isObject = new IsGridCellObjectNode();
			isObject.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			isObject.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			TestHost.Boot(TestHost.Project(), TestHost.LinkedWithPrefab(coin, Chain(create, fill, block, move, hide, remove, values,
				exists, "exists", blocked, "blocked", hidden, "hidden", empty, "empty", canMove, "can move", isObject, "is object")));

			Assert.True(TestHost.RunMachines(60));
			// One more Step lets the removed coin's destruction at the frame's end take effect
			// before the scene is searched.
			TestHost.Step(1);
			GameObjectGrid grid = Maki.Game.GetGrid("board");
			// the removed coin is destroyed, the moved one kept inactive in the hidden cell
			Assert.Empty(Object.FindObjectsOfType<SpawnedPrefabObject>());
			GameObject moved = grid.Get(2, 0, 0).GameObject;
			Assert.Equal(1, grid.GameObject.transform.childCount);
			Assert.Null(grid.Get(0, 0, 0).GameObject);
			Assert.Null(grid.Get(1, 0, 0).GameObject);
			Assert.False(moved.activeSelf);
			Assert.Same(grid.GameObject.transform, moved.transform.parent);
			Assert.Equal(new Vector3(14, 0, 0), moved.transform.position);
			// With only X above 1, both the size 4 and the max index 3 come from that axis;
			// 'found' is the index of the cell holding the prefab's instance, cell 2 after the
			// move.
			Assert.Equal(4, Maki.Game.Variables.GetFloat("size"));
			Assert.Equal(3, Maki.Game.Variables.GetFloat("max"));
			Assert.Equal(new Vector3(14, 0, 0), Maki.Game.Variables.GetVector3("cell"));
			Assert.Equal(new Vector3(2, 0, 0), Maki.Game.Variables.GetVector3("found"));
			foreach(string text in new string[] { "exists", "blocked", "hidden", "empty", "can move", "is object" })
			{
				Assert.True(Logged(text), text);
			}
		}

		/// <summary>
		/// With no position or cell spacing set, cell i lies at x i under the grid root
		/// '_Grid_board', which is found by name below. The repeated move pushes the coin until it
		/// can go no further, cell 3. The looped move by 2 then wraps 3 + 2 = 5 around the 4 cells
		/// to 1.
		/// </summary>
		[Fact]
		public void GridMovesRepeatUntilNoCellCanMoveLoopAroundAndTheGridIsResizedAndRemoved()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(4, 1, 1));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			// one cell up, again and again while any can move: from 0 to the end (3)
			MoveGridCellNode toEnd = new MoveGridCellNode();
			toEnd.indexChange = new SchematicVector3(new Vector3(1, 0, 0));
			toEnd.movingCell = GridCellMode.Assigned;
			toEnd.repeat = GridMoveRepeat.UntilAllUnmovable;
			toEnd.repeatTimeValue = new SchematicFloat(0);
			toEnd.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			SchematicChangeVariable atEnd = Store("at end", VariableType.Vector3, new SchematicVector3(typeof(SchematicVector3_GridObjectIndexType)));
			SchematicVector3_GridObjectIndexType index = (SchematicVector3_GridObjectIndexType)atEnd.variable.vector3Value.settings;
			index.gridKey = new SchematicString("board");
			index.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			ChangeVariablesNode store = new ChangeVariablesNode();
			store.change.variable = new SchematicChangeVariable[] { atEnd };
			// two cells up, looping around the X axis: from 3 to 1
			MoveGridCellNode around = new MoveGridCellNode();
			around.indexChange = new SchematicVector3(new Vector3(2, 0, 0));
			around.loop.x = true;
			around.gridIndex = Cells(GridIndexType.SingleIndex, 3);
			// the grid cut to 2 cells keeps the coin in cell 1; removing the grid destroys it
			ChangeGridNode resize = new ChangeGridNode();
			resize.gridKey = new SchematicString("board");
			resize.size = new SchematicVector3(new Vector3(2, 1, 1));
			// Cell 1 still holds the coin after the cut to two cells, so this empty check fails
			// and 'lost' never appears.
			IsGridCellEmptyNode kept = new IsGridCellEmptyNode();
			kept.gridIndex = Cells(GridIndexType.SingleIndex, 1);
			RemoveGridNode remove = new RemoveGridNode();
			remove.gridKey = new SchematicString("board");
			GridExistsNode exists = new GridExistsNode();
			exists.gridKey = new SchematicString("board");
			TestHost.Boot(TestHost.Project(), TestHost.LinkedWithPrefab(coin, Chain(create, fill, toEnd, store, around, resize,
				kept, "lost", remove, exists, "still there")));
			// the start schematic ran in the starter's Awake; the destroyed objects go at the frame's end
			GameObject spawned = Object.FindObjectsOfType<SpawnedPrefabObject>().Single().gameObject;
			GameObject root = GameObject.Find("_Grid_board");
			// Before the frame ends, the coin is still the root's child at x 1, the position of
			// cell 1, showing that the looped move took it from 3 to 1.
			Assert.Same(root.transform, spawned.transform.parent);
			Assert.Equal(new Vector3(1, 0, 0), spawned.transform.position);

			TestHost.Step(1);
			Assert.Equal(new Vector3(3, 0, 0), Maki.Game.Variables.GetVector3("at end"));
			// Unity's == reports destroyed objects as null, which is how the removal of the coin
			// and of the root shows after the Step.
			Assert.True(spawned == null);
			Assert.True(root == null);
			Assert.False(Maki.Game.HasGrid("board"));
			Assert.False(Logged("lost"));
			Assert.False(Logged("still there"));
		}

		/// <summary>
		/// Cells are 4 apart, so the coin travels from x 0 to x 4 over one second. Halfway through,
		/// at 30 steps, it is around x 2 and already assigned to cell 1. Because the move waits,
		/// the 'moved' log is held back until the interpolation ends.
		/// </summary>
		[Fact]
		public void AnimatedGridMoveInterpolatesTheObjectToItsNewCellBeforeGoingOn()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(2, 1, 1));
			create.cellPosition = new SchematicVector3(new Vector3(4, 0, 0));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			MoveGridCellNode move = new MoveGridCellNode();
			move.indexChange = new SchematicVector3(new Vector3(1, 0, 0));
			move.setRotation = false;
			move.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			move.animate = GridAnimateType.Interpolate;
			move.moveTimeValue = new SchematicFloat(1);
			move.waitMove = true;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(coin, create, fill, move, Log("moved")));
			GameObject spawned = Object.FindObjectsOfType<SpawnedPrefabObject>().Single().gameObject;

			TestHost.Step(30);
			Assert.InRange(spawned.transform.position.x, 1.5f, 2.5f);
			Assert.Same(spawned, Maki.Game.GetGrid("board").Get(1, 0, 0).GameObject);
			Assert.False(Logged("moved"));
			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(new Vector3(4, 0, 0), spawned.transform.position);
			Assert.True(Logged("moved"));
		}

		/// <summary>
		/// The move is handed to the 'Animate' schematic, which waits 0.2 s. Unlike the
		/// interpolated move, the coin stays in cell 0 while that machine runs. Only after the
		/// machine ends is the coin assigned to cell 1 and placed at x 4, and 'moved' is logged.
		/// </summary>
		[Fact]
		public void GridMoveAnimatedByAMachineMovesTheObjectWhenTheMachineEnds()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			MakinomSchematicAsset animation = TestHost.Schematic(Wait(0.2f), Log("animating"));
			animation.name = "Animate";
			Resources.Register("Animate", animation);
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(2, 1, 1));
			create.cellPosition = new SchematicVector3(new Vector3(4, 0, 0));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			MoveGridCellNode move = new MoveGridCellNode();
			move.indexChange = new SchematicVector3(new Vector3(1, 0, 0));
			move.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			move.animate = GridAnimateType.Machine;
			move.machineStart = new SchematicMachineStart();
			((ReferenceAssetSource<MakinomSchematicAsset>)move.machineStart.schematicAsset.settings).asset = animation;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(coin, create, fill, move, Log("moved")));
			GameObject spawned = Object.FindObjectsOfType<SpawnedPrefabObject>().Single().gameObject;

			TestHost.Step(6);
			Assert.Same(spawned, Maki.Game.GetGrid("board").Get(0, 0, 0).GameObject);
			Assert.False(Logged("moved"));
			Assert.True(TestHost.RunMachines(60));
			Assert.True(Logged("animating"));
			Assert.True(Logged("moved"));
			Assert.Same(spawned, Maki.Game.GetGrid("board").Get(1, 0, 0).GameObject);
			Assert.Equal(new Vector3(4, 0, 0), spawned.transform.position);
		}

		// cells of the board from one index to another (the index is the start)
		private static SchematicGridIndex Area(GridIndexType type, Vector3 start, Vector3 end)
		{
			// Cells supplies only the grid key and type; all three vectors are then replaced, so
			// start and end can span every axis and need not be the smaller and larger corner.
			SchematicGridIndex cells = Cells(type, 0);
			cells.index = new SchematicVector3(start);
			cells.areaStart = new SchematicVector3(start);
			cells.areaEnd = new SchematicVector3(end);
			return cells;
		}

		private static SchematicGridIndex At(float x, float y, float z = 0)
		{
			// A single index only reads the index itself, so Vector3.zero fills the unused area
			// end.
			return Area(GridIndexType.SingleIndex, new Vector3(x, y, z), Vector3.zero);
		}

		private static CreateGridNode Board(Vector3 size)
		{
			// Only key and size are set; the grid keeps its default position and spacing, under
			// which the tests find cell (x, y, z) at position (x, y, z).
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(size);
			return create;
		}

		// the indexes of the board's cells matching the check, in X, Y, Z order
		private static string[] Where(System.Func<GridCell, bool> check)
		{
			// The order of the result comes from GetCells, and ToString gives the '(x, y, z)' form
			// the assertions compare against.
			System.Collections.Generic.List<GridCell> cells = new System.Collections.Generic.List<GridCell>();
			Maki.Game.GetGrid("board").GetCells(cells, null);
			return cells.Where(check).Select(c => c.ToString()).ToArray();
		}

		/// <summary>
		/// Corners may be given in either order and beyond the grid: each area is reduced to the
		/// cells it covers inside the 3x2x2 board, whose valid indexes are x 0-2, y 0-1 and z 0-1,
		/// and a single index outside it, (3, 0, 0), changes nothing.
		/// </summary>
		[Fact]
		public void IndexTypesPickTheirCellsOfA3DGridClippedAtItsEdges()
		{
			// a 3x2x2 grid; an area given from its far corner, reaching past the edges: x 1-2, all y, z 1
			BlockGridCellsNode area = new BlockGridCellsNode();
			area.blocked = true;
			area.gridIndex = Area(GridIndexType.LimitedArea, new Vector3(5, 1, 1), new Vector3(1, -3, 1));
			// a single index outside the grid picks nothing
			BlockGridCellsNode outside = new BlockGridCellsNode();
			outside.blocked = true;
			outside.gridIndex = At(3, 0);
			// all outside an area reaching past the edges: x 2
			HideGridCellsNode excluded = new HideGridCellsNode();
			excluded.hide = true;
			excluded.gridIndex = Area(GridIndexType.ExcludedArea, new Vector3(-1, 0, 0), new Vector3(1, 5, 5));
			HideGridCellsNode single = new HideGridCellsNode();
			single.hide = true;
			single.gridIndex = At(0, 1, 1);
			// cells are picked in X, then Y, then Z order: the first outside x 0-1 of the first row is (2, 0, 0)
			CreateGridNode create = Board(new Vector3(3, 2, 2));
			// The spacing (1, 10, 100) makes each axis show distinctly in a position: cell (x, y,
			// z) lies at (x, 10y, 100z). The stored (2, 0, 0) can therefore only be cell (2, 0,
			// 0).
			create.cellPosition = new SchematicVector3(new Vector3(1, 10, 100));
			SchematicVector3 first = new SchematicVector3(typeof(SchematicVector3_GridCellPositionType));
			((SchematicVector3_GridCellPositionType)first.settings).gridIndex = Area(GridIndexType.ExcludedArea, new Vector3(1, 0, 0), new Vector3(0, 0, 0));
			ChangeVariablesNode store = new ChangeVariablesNode();
			store.change.variable = new SchematicChangeVariable[] { Store("first", VariableType.Vector3, first) };
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(create, area, outside, excluded, single, store));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(new string[] { "(1, 0, 1)", "(2, 0, 1)", "(1, 1, 1)", "(2, 1, 1)" }, Where(c => c.Blocked));
			// The hidden list shows X running fastest: the two x 2 cells of z 0 come first, then
			// (2, 0, 1), (0, 1, 1) and (2, 1, 1) in the z 1 layer.
			Assert.Equal(new string[] { "(2, 0, 0)", "(2, 1, 0)", "(2, 0, 1)", "(0, 1, 1)", "(2, 1, 1)" }, Where(c => c.Hidden));
			Assert.Equal(new Vector3(2, 0, 0), Maki.Game.Variables.GetVector3("first"));
		}

		[Fact]
		public void CellChecksNeedAllOrOneOfTheirCellsAndFailWithoutCells()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			// coins in cells 0 and 1 of 4, cell 1 hidden, cell 0 blocked
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.LimitedArea, 0, 1);
			HideGridCellsNode hide = new HideGridCellsNode();
			hide.hide = true;
			hide.gridIndex = Cells(GridIndexType.SingleIndex, 1);
			BlockGridCellsNode block = new BlockGridCellsNode();
			block.blocked = true;
			block.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object> { Board(new Vector3(4, 1, 1)), fill, hide, block };
			foreach(Needed needed in new Needed[] { Needed.All, Needed.One })
			{
				// The label prefixes every text, so the same checks can be told apart under All
				// and One.
				string label = needed == Needed.All ? "All" : "One";
				// Cells 1 and 2: cell 1 holds a coin and cell 2 is empty, so One passes and All
				// fails.
				IsGridCellEmptyNode empty = new IsGridCellEmptyNode();
				empty.needed = needed;
				empty.gridIndex = Cells(GridIndexType.LimitedArea, 1, 2);
				// Cells 0 and 1: only cell 1 is hidden.
				IsGridCellHiddenNode hidden = new IsGridCellHiddenNode();
				hidden.needed = needed;
				hidden.gridIndex = Cells(GridIndexType.LimitedArea, 0, 1);
				// Excluding cells 2 and 3 leaves cells 0 and 1, and of those only cell 0 is
				// blocked.
				IsGridCellBlockedNode blocked = new IsGridCellBlockedNode();
				blocked.needed = needed;
				blocked.gridIndex = Cells(GridIndexType.ExcludedArea, 2, 3);
				// all coins against the cells 1 to 3, holding one of them
				IsGridCellObjectNode isObject = new IsGridCellObjectNode();
				// The coins are what is checked: of the two, only the one in cell 1 lies in cells
				// 1 to 3, so One passes and All fails.
				isObject.needed = needed;
				isObject.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
				isObject.gridIndex = Cells(GridIndexType.LimitedArea, 1, 3);
				// Index 4 is outside the 4-cell board, so there are no cells and the check fails
				// under both All and One.
				IsGridCellEmptyNode none = new IsGridCellEmptyNode();
				none.needed = needed;
				none.gridIndex = Cells(GridIndexType.SingleIndex, 4);
				items.AddRange(new object[] { empty, label + " empty", hidden, label + " hidden", blocked, label + " blocked",
					isObject, label + " object", none, label + " outside empty" });
			}
			// End before start, 3 to 2, still covers cells 2 and 3, both empty, so All passes.
			IsGridCellEmptyNode right = new IsGridCellEmptyNode();
			right.needed = Needed.All;
			right.gridIndex = Cells(GridIndexType.LimitedArea, 3, 2);
			// Against the whole grid, both coins lie on it, so All passes.
			IsGridCellObjectNode whole = new IsGridCellObjectNode();
			whole.needed = Needed.All;
			whole.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			whole.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			items.AddRange(new object[] { right, "right all empty", whole, "all on the grid" });
			// Chain gives every check a fail path to the next item, so each check runs whatever
			// the earlier ones gave.
			TestHost.Boot(TestHost.Project(), TestHost.LinkedWithPrefab(coin, Chain(items.ToArray())));

			Assert.True(TestHost.RunMachines(10));
			foreach(string text in new string[] { "One empty", "One hidden", "One blocked", "One object", "right all empty", "all on the grid" })
			{
				Assert.True(Logged(text), text);
			}
			foreach(string text in new string[] { "All empty", "All hidden", "All blocked", "All object", "All outside empty", "One outside empty" })
			{
				Assert.False(Logged(text), text);
			}
		}

		/// <summary>
		/// Cell (x, y, z) lies locally at (x, 2y, 3z). A 90 degree turn round Y maps local (a, b,
		/// c) to (c, b, -a), and then the position (10, 0, 0) is added. Worked through for the
		/// chest at (2, 1, 1): local (2, 2, 3) turns to (3, 2, -2) and is placed at (13, 2, -2).
		/// </summary>
		[Fact]
		public void GridValuesOfA3DGridFollowItsAxesPositionAndRotation()
		{
			// a 4x3x2 grid at (10, 0, 0) turned 90 degrees round Y, cells (1, 2, 3) apart
			CreateGridNode create = Board(new Vector3(4, 3, 2));
			create.position = new SchematicVector3(new Vector3(10, 0, 0));
			create.rotation = new SchematicVector3(new Vector3(0, 90, 0));
			create.cellPosition = new SchematicVector3(new Vector3(1, 2, 3));
			SetGridCellNode set = new SetGridCellNode();
			set.usedObject.childName = "Chest";
			set.mount = false;
			set.gridIndex = At(2, 1, 1);
			SchematicVector3 size = new SchematicVector3(typeof(SchematicVector3_GridSizeType));
			((SchematicVector3_GridSizeType)size.settings).gridKey = new SchematicString("board");
			SchematicVector3 max = new SchematicVector3(typeof(SchematicVector3_GridMaxIndexType));
			((SchematicVector3_GridMaxIndexType)max.settings).gridKey = new SchematicString("board");
			SchematicFloat sizeY = new SchematicFloat(typeof(SchematicFloat_GridSizeType));
			((SchematicFloat_GridSizeType)sizeY.settings).gridKey = new SchematicString("board");
			((SchematicFloat_GridSizeType)sizeY.settings).axisType = AxisType.Y;
			SchematicFloat maxZ = new SchematicFloat(typeof(SchematicFloat_GridMaxIndexType));
			((SchematicFloat_GridMaxIndexType)maxZ.settings).gridKey = new SchematicString("board");
			((SchematicFloat_GridMaxIndexType)maxZ.settings).axisType = AxisType.Z;
			SchematicVector3 last = new SchematicVector3(typeof(SchematicVector3_GridCellPositionType));
			((SchematicVector3_GridCellPositionType)last.settings).gridIndex = At(3, 2, 1);
			ChangeVariablesNode values = new ChangeVariablesNode();
			values.change.variable = new SchematicChangeVariable[]
			{
				Store("size", VariableType.Vector3, size),
				Store("max", VariableType.Vector3, max),
				Store("size y", VariableType.Float, sizeY),
				Store("max z", VariableType.Float, maxZ),
				Store("last", VariableType.Vector3, last),
			};
			// One object index per name: the chest set on the grid gives (2, 1, 1), and the stone,
			// never set on it, gives (-1, -1, -1).
			foreach(string name in new string[] { "Chest", "Stone" })
			{
				SchematicVector3 index = new SchematicVector3(typeof(SchematicVector3_GridObjectIndexType));
				((SchematicVector3_GridObjectIndexType)index.settings).gridKey = new SchematicString("board");
				((SchematicVector3_GridObjectIndexType)index.settings).usedObject.childName = name;
				values.change.variable = values.change.variable.Append(Store(name, VariableType.Vector3, index)).ToArray();
			}
			// Chest and Stone are created after booting and parented to the starter, so the nodes
			// find them by child name once the opening wait has passed.
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0.01f), create, set, values));
			GameObject chest = new GameObject("Chest");
			chest.transform.SetParent(starter.transform);
			new GameObject("Stone").transform.SetParent(starter.transform);

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(new Vector3(4, 3, 2), Maki.Game.Variables.GetVector3("size"));
			Assert.Equal(new Vector3(3, 2, 1), Maki.Game.Variables.GetVector3("max"));
			Assert.Equal(3, Maki.Game.Variables.GetFloat("size y"));
			Assert.Equal(1, Maki.Game.Variables.GetFloat("max z"));
			// local (3, 4, 3) turned round Y is (3, 4, -3)
			Assert.True(Maki.Game.Variables.GetVector3("last") == new Vector3(13, 4, -3));
			Assert.Equal(new Vector3(2, 1, 1), Maki.Game.Variables.GetVector3("Chest"));
			Assert.Equal(new Vector3(-1, -1, -1), Maki.Game.Variables.GetVector3("Stone"));
			Assert.True(chest.transform.position == new Vector3(13, 2, -2));
		}

		private static MoveGridCellNode Move(SchematicGridIndex cell, Vector3 change)
		{
			// Only cell and index change are set; the other move options keep their defaults
			// unless a test changes them afterwards.
			MoveGridCellNode move = new MoveGridCellNode();
			move.gridIndex = cell;
			move.indexChange = new SchematicVector3(change);
			return move;
		}

		private static SwapGridCellNode Swap(SchematicGridIndex cell, SchematicGridIndex cell2)
		{
			SwapGridCellNode swap = new SwapGridCellNode();
			swap.gridIndex = cell;
			swap.gridIndex2 = cell2;
			return swap;
		}

		/// <summary>
		/// Expected end state: A at (1, 1, 0), parented to the grid root and placed at (1, 1, 0). C
		/// is untouched at (0, 1, 0). B is off the grid and without a parent, but not destroyed, so
		/// exactly two cells hold objects.
		/// </summary>
		[Fact]
		public void GridMovesAndSwapsAreRefusedOnBlockedCellsAndTheGridsEdges()
		{
			// a 4x2 grid: A at (0, 0), B at (1, 0), C at (0, 1); (2, 0) blocked
			System.Collections.Generic.List<BaseSchematicNode> nodes = new System.Collections.Generic.List<BaseSchematicNode> { Wait(0.01f), Board(new Vector3(4, 2, 1)) };
			foreach(string name in new string[] { "A", "B", "C" })
			{
				SetGridCellNode set = new SetGridCellNode();
				set.usedObject.childName = name;
				set.gridIndex = name == "A" ? At(0, 0) : name == "B" ? At(1, 0) : At(0, 1);
				nodes.Add(set);
			}
			BlockGridCellsNode block = new BlockGridCellsNode();
			block.blocked = true;
			block.gridIndex = At(2, 0);
			// A only into an empty cell: refused; B onto the blocked cell: refused, jumping over it: to (3, 0)
			MoveGridCellNode intoEmpty = Move(At(0, 0), Vector3.right);
			intoEmpty.targetCell = GridCellMode.Empty;
			MoveGridCellNode jump = Move(At(1, 0), Vector3.right);
			jump.jumpBlocked = true;
			// A left, looping round to (3, 0): B is taken off the grid, not destroyed
			MoveGridCellNode around = Move(At(0, 0), Vector3.left);
			around.loop.x = true;
			around.destroy = false;
			// C up past the edge: refused; C blocked, then right: refused
			BlockGridCellsNode blockC = new BlockGridCellsNode();
			blockC.blocked = true;
			blockC.gridIndex = At(0, 1);
			// swapping with the blocked C: refused; A swapped with the empty (1, 1)
			nodes.AddRange(new BaseSchematicNode[] { block, intoEmpty, Move(At(1, 0), Vector3.right), jump, around,
				Move(At(0, 1), Vector3.up), blockC, Move(At(0, 1), Vector3.right),
				Swap(At(0, 1), At(3, 0)), Swap(At(3, 0), At(1, 1)) });
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(nodes.ToArray()));
			// The three objects are made after booting and parented to the starter, so the set
			// nodes find them by child name after the opening wait.
			GameObject[] objects = new string[] { "A", "B", "C" }.Select(name => new GameObject(name)).ToArray();
			foreach(GameObject gameObject in objects)
			{
				gameObject.transform.SetParent(starter.transform);
			}

			Assert.True(TestHost.RunMachines(10));
			TestHost.Step(1);
			GameObjectGrid grid = Maki.Game.GetGrid("board");
			Assert.Equal(new string[] { "(1, 1, 0)" }, Where(c => c.GameObject == objects[0]));
			Assert.Equal(new string[] { "(0, 1, 0)" }, Where(c => c.GameObject == objects[2]));
			Assert.Equal(2, Where(c => c.GameObject != null).Length);
			Assert.True(objects[1] != null);
			// Taken off the grid, B loses its parent entirely instead of returning under the
			// starter.
			Assert.Null(objects[1].transform.parent);
			Assert.Same(grid.GameObject.transform, objects[0].transform.parent);
			Assert.Equal(new Vector3(1, 1, 0), objects[0].transform.position);
		}

		[Fact]
		public void ACellMovedIntoDoesNotMoveOnInTheSamePass()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			FillGridCellsNode first = new FillGridCellsNode();
			first.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			FillGridCellsNode second = new FillGridCellsNode();
			second.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			// cells 0 to 2 one up: the coin moved into cell 1 stays there, not running into the other one
			MoveGridCellNode move = Move(Cells(GridIndexType.LimitedArea, 0, 2), Vector3.right);
			move.movingCell = GridCellMode.Assigned;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(coin, Board(new Vector3(5, 1, 1)), first, second, move));

			Assert.True(TestHost.RunMachines(10));
			TestHost.Step(1);
			// Two spawned coins remain and sit in cells 1 and 3, so the coin arriving in cell 1
			// was not moved again into cell 2, where the other coin started.
			Assert.Equal(2, Object.FindObjectsOfType<SpawnedPrefabObject>().Length);
			Assert.Equal(new string[] { "(1, 0, 0)", "(3, 0, 0)" }, Where(c => c.GameObject != null));
		}

		/// <summary>
		/// The starter's collider and the door's trigger are both placed at the default origin, so
		/// they overlap from the start. While the collision between the machine object and the
		/// player, the door, is ignored, no trigger enter reaches the door's machine. After 0.5 s,
		/// the second node, its ignore value left at the default, lets them collide again, and the
		/// door's schematic logs.
		/// </summary>
		[Fact]
		public void IgnoredCollidersSendNoTriggerMessagesUntilTheyCollideAgain()
		{
			IgnoreCollisionNode ignore = new IgnoreCollisionNode();
			ignore.usedObject2 = new SchematicObjectSelection(SchematicObjectType.Player);
			((SchematicBool_ValueType)ignore.ignore.settings).value = true;
			IgnoreCollisionNode collide = new IgnoreCollisionNode();
			collide.usedObject2 = new SchematicObjectSelection(SchematicObjectType.Player);
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0.01f), ignore, Wait(0.5f), collide));
			starter.gameObject.AddComponent<BoxCollider>();
			// Unity sends trigger messages only when one of the pair has a Rigidbody; gravity is
			// off so the starter stays where it is.
			starter.gameObject.AddComponent<Rigidbody>().useGravity = false;
			// the player is a door's trigger round the starter, whose machine plays on entering
			GameObject door = new GameObject("Door");
			door.AddComponent<BoxCollider>().isTrigger = true;
			MakinomSchematicAsset opened = TestHost.Schematic(Log("door opened"));
			opened.name = "Door";
			Resources.Register("Door", opened);
			TriggerMachineComponent machine = door.AddComponent<TriggerMachineComponent>();
			machine.assetSetting.schematicAsset = opened;
			machine.startSetting.isTriggerEnter = true;
			machine.startSetting.startByOther = true;
			// Making the door the player is what lets the Player selection of both ignore nodes
			// refer to it.
			Maki.Game.Player.SetPlayer(door, false, false, false, false);

			// At this point the 0.5 s of ignoring has not run out, so the door has had no message;
			// once the machines run out and a few steps pass, the restored collision brings the
			// trigger enter.
			TestHost.Step(20);
			Assert.False(Logged("door opened"));
			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(5);
			Assert.True(Logged("door opened"));
		}
	}
}
