/*
 * Tests of screen effects and UI nodes. Each test builds its nodes and chains them with
 * TestHost.Schematic, so each node's next is the following one. It boots them as the start
 * schematic through a GameStarter, then advances time with TestHost.Step, where each frame is 1/60
 * s, so 30 frames are half a second. It then checks what the last OnGUI pass left in GUI.Drawn, a
 * component's colour or value, or the variables the nodes stored. Since all tests share the
 * "Engine" collection, xUnit runs them one after another over the same engine state.
 */
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using Makinom.UI;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Screen effects started by the start schematic: the screen fader (read from what an OnGUI pass
	// drew or the new UI's fader image), colour fades of renderers, toggling and blocking a HUD,
	// flying texts and the nodes changing and reading UI components of scene objects.
	[Collection("Engine")]
	public class ScreenTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a reset engine.
		/// Several tests call Maki.Game.Player.SetPlayer before Boot, so Maki is initialized here
		/// first, with an empty project.
		/// </summary>
		public ScreenTests()
		{
			EngineHost.Reset();
			Maki.Initialize(TestHost.Project());
		}

		// the fader's texture colour as the last OnGUI pass drew it (null if it drew none)
		private static Color? FaderColor()
		{
			// The last texture item is taken as the fader, since the fader is the texture checked
			// after any other texture the pass drew.
			GUI.DrawnItem item = GUI.Drawn.LastOrDefault(d => d.Kind == "Texture");
			// One pixel stands for the whole texture's colour. The cast to Color? gives the
			// conditional a common type, so it can return null.
			return item != null ? ((Texture2D)item.Texture).GetPixel(0, 0) : (Color?)null;
		}

		[Fact]
		public void FadeScreenFadesOverItsTime()
		{
			// With wait set, the schematic stays on this node until the fade ends, which is why
			// one machine is counted halfway.
			FadeScreenNode fade = new FadeScreenNode();
			fade.wait = true;
			fade.color = new FadeColorSettings(1, 0, 1);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(fade));

			// 30 frames are 0.5 s, so the alpha must lie in the middle window.
			TestHost.Step(30);
			Color? half = FaderColor();
			Assert.NotNull(half);
			Assert.InRange(half.Value.a, 0.35f, 0.65f);
			Assert.Equal(1, Maki.MachineHandler.Count);

			// After 65 frames, about 1.08 s, the fade is over: alpha is full to three decimals and
			// the machine has ended.
			TestHost.Step(35);
			Assert.Equal(1f, FaderColor().Value.a, 3);
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		// with the new UI the fader is an image on the canvas, shown while it has alpha
		[Fact]
		public void FadeScreenWithTheNewUIFadesTheFaderImage()
		{
			MenuSettings menu = new MenuSettings(null);
			// Selecting the new UI makes the fader an image on the canvas instead of a texture
			// drawn in OnGUI, so FaderColor is not used here.
			menu.guiSystemType = GUISystemType.NewUI;
			FadeScreenNode fade = new FadeScreenNode();
			fade.color = new FadeColorSettings(1, 0, 1);
			TestHost.Boot(TestHost.Project(menu), TestHost.Schematic(fade));

			TestHost.Step(30);
			// The fader is looked up by its object name, so this test depends on the runtime
			// naming it exactly "Screen Fader".
			GameObject fader = GameObject.Find("Screen Fader");
			Assert.NotNull(fader);
			Assert.InRange(fader.GetComponent<UnityEngine.UI.RawImage>().color.a, 0.35f, 0.65f);
		}

		// a flash spends half its time going to the colour and half coming back, then draws nothing
		[Fact]
		public void FlashScreenGoesToTheColourAndBack()
		{
			FadeScreenNode flash = new FadeScreenNode();
			flash.flash = true;
			flash.wait = true;
			flash.color = new FadeColorSettings(1, 0, 1);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(flash));

			// Checks at 15, 30 and 45 frames (0.25, 0.5 and 0.75 s) expect half, near full and
			// half again: up, then back down.
			TestHost.Step(15);
			Assert.InRange(FaderColor().Value.a, 0.35f, 0.65f);
			TestHost.Step(15);
			Assert.InRange(FaderColor().Value.a, 0.9f, 1f);
			TestHost.Step(15);
			Assert.InRange(FaderColor().Value.a, 0.35f, 0.65f);
			// RunMachines returns true if the machine ends within 30 more frames, at the latest by
			// 1.25 s.
			Assert.True(TestHost.RunMachines(30));
			// Further frames give an OnGUI pass after the flash ended, and that pass must draw no
			// fader texture.
			TestHost.Step(2);
			Assert.Null(FaderColor());
		}

		[Fact]
		public void ChangeColorFadesARenderersMaterialOverItsTime()
		{
			GameObject player = new GameObject("Player");
			Renderer renderer = player.AddComponent<MeshRenderer>();
			// The Standard shader gives the material a colour to fade.
			renderer.material = new Material(Shader.Find("Standard"));
			renderer.material.color = Color.white;
			ChangeColorNode change = new ChangeColorNode();
			change.usedObject.type = SchematicObjectType.Player;
			change.fadeType = FadeType.Fade;
			change.wait = true;
			change.fadeSettings = new SchematicFadeColorSettings();
			change.fadeSettings.time = new SchematicFloat(1);
			change.fadeSettings.endColor = Color.red;
			// The player is set before Boot so that the start schematic's first node finds its
			// Player object.
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(change));

			TestHost.Step(30);
			// Going from white to red keeps red at 1 and takes green from 1 to 0, so green halfway
			// at 0.5 s shows the fade's progress.
			Assert.InRange(renderer.material.color.g, 0.35f, 0.65f);
			Assert.Equal(1f, renderer.material.color.r, 3);

			// At 65 frames the fade has passed its 1 s end: green is 0, and since the node waited,
			// the machine has ended.
			TestHost.Step(35);
			Assert.Equal(0f, renderer.material.color.g, 3);
			Assert.Equal(0, Maki.MachineHandler.Count);
		}
	
		// a change colour node saved with the start and flash flags loads as a fade, a flash or a stop (a
		// stop is never flashed)
		[Theory]
		[InlineData(true, false, FadeType.Fade)]
		[InlineData(false, true, FadeType.Stop)]
		[InlineData(true, true, FadeType.Flash)]
		public void ChangeColorLoadsItsStartAndFlashFlags(bool start, bool flash, FadeType fadeType)
		{
			// The data comes from a fresh node with only the "start" and "flash" keys replaced.
			// Loading it into another node tests how those two flags map onto fadeType: start off
			// gives Stop even with flash on.
			DataObject data = new ChangeColorNode().GetData();
			data.Set("start", start);
			data.Set("flash", flash);
			ChangeColorNode change = new ChangeColorNode();
			change.SetData(data);

			Assert.Equal(fadeType, change.fadeType);
		}

		// a sprite's colour fades through its color; a stop with reset halfway brings the start colour back
		[Fact]
		public void ChangeColorStopWithResetRestoresASpritesColour()
		{
			GameObject player = new GameObject("Player");
			SpriteRenderer sprite = player.AddComponent<SpriteRenderer>();
			sprite.color = Color.white;
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			ChangeColorNode fade = new ChangeColorNode();
			fade.usedObject.type = SchematicObjectType.Player;
			// Without wait, the schematic moves on to the 0.5 s wait while the sprite keeps
			// fading.
			fade.fadeType = FadeType.Fade;
			fade.fadeSettings = new SchematicFadeColorSettings();
			fade.fadeSettings.time = new SchematicFloat(1);
			fade.fadeSettings.endColor = Color.red;
			ChangeColorNode stop = new ChangeColorNode();
			stop.usedObject.type = SchematicObjectType.Player;
			stop.fadeType = FadeType.Stop;
			stop.resetColor = true;
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(fade, Wait(0.5f), stop));

			// At 20 frames, about 0.33 s, green is about 1 − 0.33 ≈ 0.67, inside the window.
			TestHost.Step(20);
			Assert.InRange(sprite.color.g, 0.5f, 0.8f);
			// The wait ends at 0.5 s and the stop node runs. The machine must end within 30 more
			// frames, well before the 1 s fade would finish.
			Assert.True(TestHost.RunMachines(30));
			// After 40 more frames the fade would long have reached red if it were still running.
			// White shows that it was stopped and reset.
			TestHost.Step(40);
			Assert.Equal(Color.white, sprite.color);
		}

		private static bool Shown(string text)
		{
			// The check matches a substring, so any label containing the text counts.
			return GUI.Drawn.Any(d => d.Kind == "Label" && d.Text.Contains(text));
		}

		// the project's HUD (displayed by itself) is toggled off and back on, then blocked, and
		// still counts as called while blocked
		[Fact]
		public void ToggleBlockAndIsCalledActOnTheProjectsHUD()
		{
			HUDsSettings huds = new HUDsSettings(null);
			TextInformationHUDElementSetting text = new TextInformationHUDElementSetting();
			text.text.text = new string[] { "Hello" };
			InformationHUDElement element = new InformationHUDElement();
			element.settings = text;
			InformationHUDSetting information = new InformationHUDSetting();
			information.element = new InformationHUDElement[] { element };
			// The project's first HUD displays by itself. Its one information element shows the
			// text "Hello".
			huds.data[0].autoDisplay = true;
			huds.data[0].settings = information;
			ToggleHUDNode off = new ToggleHUDNode();
			off.hudToggle = new HUDToggle[] { new HUDToggle() };
			off.hudToggle[0].type = ToggleType.Off;
			// This toggle's type is left at its default. The test expects that node to turn the
			// hidden HUD back on.
			ToggleHUDNode toggle = new ToggleHUDNode();
			toggle.hudToggle = new HUDToggle[] { new HUDToggle() };
			BlockHUDNode block = new BlockHUDNode();
			block.block = true;
			UnityConsoleNode called = new UnityConsoleNode();
			called.text = "called";
			// Booting with the game started, the timeline is: shown at once, off at 0.2 s, back on
			// at 0.5 s, blocked at 0.8 s, then the called check and the log.
			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(Wait(0.2f), off, Wait(0.3f), toggle, Wait(0.3f),
				block, new IsHUDCalledNode(), called), true);

			// 6 frames are 0.1 s, before the first wait ends, so the HUD is still showing.
			TestHost.Step(6);
			Assert.True(Shown("Hello"));
			// 21 frames in total are 0.35 s, after the off toggle at 0.2 s.
			TestHost.Step(15);
			Assert.False(Shown("Hello"));
			// 39 frames in total are 0.65 s, after the second toggle at 0.5 s.
			TestHost.Step(18);
			Assert.True(Shown("Hello"));
			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.False(Shown("Hello"));
			// The log node after the check ran, so the check reached it while the HUD was blocked.
			Assert.Contains(Debug.Messages, m => m.text == "called");
		}
	
		// a flying text shows its text at its object (seen by the main camera) and goes after its time
		[Fact]
		public void FlyingTextShowsAtItsObjectAndGoesAfterItsTime()
		{
			GameObject camera = new GameObject("Camera");
			// Camera.main finds the camera by this tag. It sits at the origin, so the player at z
			// = 10 is in front of it.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject player = new GameObject("Player");
			player.transform.position = new Vector3(2, 1, 10);
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			ShowFlyingTextNode show = new ShowFlyingTextNode();
			show.usedObject.type = SchematicObjectType.Player;
			show.textSettings = new FlyingTextSettings("Hit");
			show.textSettings.destroyTime = 1;
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(show));

			TestHost.Step(5);
			// Five frames give the flying text time to be drawn as a label with exactly its text.
			GUI.DrawnItem text = GUI.Drawn.FirstOrDefault(d => d.Kind == "Label" && d.Text == "Hit");
			Assert.NotNull(text);
			Vector3 at = Camera.main.WorldToScreenPoint(player.transform.position);
			Assert.Equal(at.x, text.Rect.center.x, 0);
			// GUI rectangles count y from the top of the screen and WorldToScreenPoint counts from
			// the bottom, so y is flipped. Both axes are compared to whole pixels.
			Assert.Equal(Screen.height - at.y, text.Rect.center.y, 0);
			// 65 frames in total are about 1.08 s, past the 1 s destroy time.
			TestHost.Step(60);
			Assert.False(Shown("Hit"));
		}
	
		// the slider node sets a value beyond the old maximum together with a new maximum, the
		// store node reads the slider into a global float, the text node writes a text with it
		[Fact]
		public void UINodesReadASliderAndWriteAText()
		{
			GameObject player = new GameObject("Player");
			GameObject volume = new GameObject("Volume");
			volume.transform.SetParent(player.transform);
			UnityEngine.UI.Slider slider = volume.AddComponent<UnityEngine.UI.Slider>();
			slider.maxValue = 10;
			slider.value = 4;
			GameObject label = new GameObject("Label");
			label.transform.SetParent(player.transform);
			UnityEngine.UI.Text text = label.AddComponent<UnityEngine.UI.Text>();
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			UISliderNode set = new UISliderNode();
			set.usedObject.type = SchematicObjectType.Player;
			set.usedObject.childName = "Volume";
			// Unity's Slider clamps its value to its range. The stored 15 shows the new maximum of
			// 20 was in place when the value was set; against the old maximum of 10 it would read
			// 10.
			set.setValue = true;
			set.value = new SchematicFloat(15);
			set.setMaxValue = true;
			set.maxValue = new SchematicFloat(20);
			StoreUISliderNode store = new StoreUISliderNode();
			store.variable.key = new SchematicString("volume");
			store.usedObject.type = SchematicObjectType.Player;
			store.usedObject.childName = "Volume";
			UITextNode write = new UITextNode();
			write.usedObject.type = SchematicObjectType.Player;
			write.usedObject.childName = "Label";
			write.setText = true;
			// The variable origin is left at its default, under which <var.float=volume> reads the
			// global float stored just before.
			write.variable = new SchematicVariableOrigin();
			write.text = new string[] { "Volume: <var.float=volume>" };
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(set, store, write));

			// These nodes are instant, so all three run within a few frames and the machine ends.
			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(15, Maki.Game.Variables.GetFloat("volume"));
			// The float 15 is written without decimals.
			Assert.Equal("Volume: 15", text.text);
		}

		// a flash goes to the colour in half its time and back in the other half; a blink keeps
		// going to the colour and back until stopped
		[Theory]
		[InlineData(FadeType.Flash)]
		[InlineData(FadeType.Blink)]
		public void ChangeColorFlashReturnsAndBlinkRepeats(FadeType fadeType)
		{
			GameObject player = new GameObject("Player");
			Light light = player.AddComponent<Light>();
			light.color = Color.white;
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			ChangeColorNode change = new ChangeColorNode();
			// Here the colour change acts on the Light component instead of a renderer.
			change.type = ColorChangeType.Light;
			change.usedObject.type = SchematicObjectType.Player;
			change.fadeType = fadeType;
			change.wait = true;
			change.fadeSettings = new SchematicFadeColorSettings();
			change.fadeSettings.time = new SchematicFloat(1);
			change.fadeSettings.endColor = Color.red;
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(change));

			// 30 frames are 0.5 s, half the time, where both flash and blink reach red, so green
			// is near 0.
			TestHost.Step(30);
			Assert.InRange(light.color.g, 0f, 0.05f);
			// At 61 frames, about 1.02 s, both types have returned to white and released the
			// machine, even though blink keeps going.
			TestHost.Step(31);
			Assert.Equal(0, Maki.MachineHandler.Count);
			Assert.InRange(light.color.g, 0.9f, 1f);
			TestHost.Step(29);
			// At 90 frames, 1.5 s, a flash stays white while a blink is at red again, halfway
			// through its second period.
			Assert.InRange(light.color.g, fadeType == FadeType.Flash ? 0.95f : 0f, fadeType == FadeType.Flash ? 1f : 0.1f);
		}

		// a child of the player holding a UI component of the given type
		private static T UIChild<T>(GameObject player, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			// The RectTransform is added first, in place of the plain Transform, so the child is
			// laid out as a UI object under the player.
			child.AddComponent<RectTransform>();
			child.transform.SetParent(player.transform);
			return child.AddComponent<T>();
		}

		private static SchematicObjectSelection Child(string name)
		{
			// The selection resolves to the player's child of that name, so each node reaches one
			// UI object of UIChild's making.
			SchematicObjectSelection selection = new SchematicObjectSelection();
			selection.type = SchematicObjectType.Player;
			selection.childName = name;
			return selection;
		}

		private static SchematicVariableSet Global(string key)
		{
			// Only the key is set. The origin stays at its default, which these tests read back
			// through Maki.Game.Variables.
			SchematicVariableSet variable = new SchematicVariableSet();
			variable.key = new SchematicString(key);
			return variable;
		}

		// the nodes set a toggle, a scrollbar and an input field of the scene, their store nodes
		// read them back into global variables
		[Fact]
		public void UIValueNodesSetAndStoreTogglesScrollbarsAndInputFields()
		{
			GameObject player = new GameObject("Player");
			UnityEngine.UI.Toggle toggle = UIChild<UnityEngine.UI.Toggle>(player, "Toggle");
			toggle.isOn = false;
			UnityEngine.UI.Scrollbar scrollbar = UIChild<UnityEngine.UI.Scrollbar>(player, "Scrollbar");
			UnityEngine.UI.InputField field = UIChild<UnityEngine.UI.InputField>(player, "Input");
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			UIToggleNode setToggle = new UIToggleNode();
			setToggle.usedObject = Child("Toggle");
			setToggle.setValue = true;
			setToggle.value = new SchematicBool();
			((SchematicBool_ValueType)setToggle.value.settings).value = true;
			StoreUIToggleNode storeToggle = new StoreUIToggleNode();
			storeToggle.usedObject = Child("Toggle");
			storeToggle.variable = Global("on");
			UIScrollbarNode setScrollbar = new UIScrollbarNode();
			setScrollbar.usedObject = Child("Scrollbar");
			setScrollbar.setValue = true;
			setScrollbar.value = new SchematicFloat(0.75f);
			setScrollbar.setSize = true;
			setScrollbar.size = new SchematicFloat(0.2f);
			StoreUIScrollbarNode storeScrollbar = new StoreUIScrollbarNode();
			storeScrollbar.usedObject = Child("Scrollbar");
			storeScrollbar.variable = Global("scroll");
			UIInputFieldNode setField = new UIInputFieldNode();
			setField.usedObject = Child("Input");
			setField.setValue = true;
			setField.value = new SchematicString("Alice");
			StoreUIInputFieldNode storeField = new StoreUIInputFieldNode();
			storeField.usedObject = Child("Input");
			storeField.variable = Global("name");
			// "on" starts as false, so reading true afterwards can only come from the store node.
			Maki.Game.Variables.Set("on", false);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(setToggle, storeToggle, setScrollbar, storeScrollbar, setField, storeField));

			Assert.True(TestHost.RunMachines(10));
			Assert.True(toggle.isOn);
			// The scrollbar's value is checked through the stored variable and its size on the
			// component itself.
			Assert.Equal(0.2f, scrollbar.size);
			Assert.Equal("Alice", field.text);
			Assert.True(Maki.Game.Variables.GetBool("on"));
			Assert.Equal(0.75f, Maki.Game.Variables.GetFloat("scroll"));
			Assert.Equal("Alice", Maki.Game.Variables.GetString("name"));
		}

		// a store node whose variable lies on the UI object itself stores into that object's variables
		[Fact]
		public void StoreUINodeStoresIntoTheUIObjectsOwnVariables()
		{
			GameObject player = new GameObject("Player");
			UnityEngine.UI.Toggle toggle = UIChild<UnityEngine.UI.Toggle>(player, "Toggle");
			toggle.isOn = true;
			// The variables component sits on the toggle's own object, the same object the store
			// node reads the toggle from.
			ObjectVariablesComponent variables = toggle.gameObject.AddComponent<ObjectVariablesComponent>();
			variables.localVariables = true;
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			StoreUIToggleNode store = new StoreUIToggleNode();
			store.usedObject = Child("Toggle");
			store.variable = Global("on");
			// The Object origin with fromObject pointing at the toggle sends the value into that
			// object's handler instead of the globals.
			store.variable.origin = ListVariableOrigin.Object;
			store.variable.fromObject = Child("Toggle");
			Maki.Game.Variables.Set("on", false);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(store));

			Assert.True(TestHost.RunMachines(10));
			Assert.True(variables.Handler.GetBool("on"));
			// The global "on" keeps its preset false, showing nothing was written there.
			Assert.False(Maki.Game.Variables.GetBool("on"));
		}

		// the rect transform node places and sizes a UI object; the store nodes read its anchored
		// position and size
		[Fact]
		public void UIRectTransformNodeSetsAndTheStoreNodesReadPositionAndSize()
		{
			GameObject player = new GameObject("Player");
			RectTransform panel = UIChild<RectTransform>(player, "Panel");
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			UIRectTransformNode set = new UIRectTransformNode();
			set.usedObject = Child("Panel");
			set.setAnchoredPosition = true;
			set.anchoredPosition = new SchematicVector3(new Vector3(10, 20, 0));
			set.setSizeDelta = true;
			// A size is given as a Vector3 and only x and y land on sizeDelta. The stored
			// variables keep z as 0.
			set.sizeDelta = new SchematicVector3(new Vector3(200, 50, 0));
			StoreUIAnchoredPositionNode position = new StoreUIAnchoredPositionNode();
			position.usedObject = Child("Panel");
			position.variable = Global("position");
			StoreUISizeDeltaNode size = new StoreUISizeDeltaNode();
			size.usedObject = Child("Panel");
			size.variable = Global("size");
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(set, position, size));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal(new Vector2(200, 50), panel.sizeDelta);
			Assert.Equal(new Vector3(10, 20, 0), Maki.Game.Variables.GetVector3("position"));
			Assert.Equal(new Vector3(200, 50, 0), Maki.Game.Variables.GetVector3("size"));
		}

		// the image node gives an image of the scene its sprite, colour and fill amount
		[Fact]
		public void UIImageNodeSetsSpriteColourAndFill()
		{
			GameObject player = new GameObject("Player");
			UnityEngine.UI.Image image = UIChild<UnityEngine.UI.Image>(player, "Icon");
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			Sprite sprite = new Sprite();
			sprite.name = "Heart";
			// The sprite is registered under its name before the node picks it up through a
			// reference asset source.
			Resources.Register(sprite.name, sprite);
			UIImageNode set = new UIImageNode();
			set.usedObject = Child("Icon");
			set.setSprite = true;
			set.sprite = new SchematicSpriteSelection();
			((ReferenceAssetSource<Sprite>)set.sprite.sprite.settings).asset = sprite;
			set.setColor = true;
			set.color = Color.red;
			set.setFillAmount = true;
			set.fillAmount = new SchematicFloat(1.5f);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(set));

			Assert.True(TestHost.RunMachines(10));
			Assert.Equal("Heart", image.sprite.name);
			Assert.Equal(Color.red, image.color);
			// Image.fillAmount is clamped to 0–1, so the requested 1.5 reads back as 1.
			Assert.Equal(1f, image.fillAmount);
		}

		// the slider follows the variables of its value and maximum
		[Fact]
		public void UpdateUISliderFollowsItsValues()
		{
			// Booting without a schematic but with the game started lets the component run on the
			// following frames.
			TestHost.Boot(TestHost.Project(), null, true);
			GameObject health = new GameObject("Health");
			health.AddComponent<RectTransform>();
			UnityEngine.UI.Slider slider = health.AddComponent<UnityEngine.UI.Slider>();
			UpdateUISlider update = health.AddComponent<UpdateUISlider>();
			update.sliderComponent = slider;
			// The settings type is chosen by type name and EditorAutoSetup builds settings of that
			// type, so the following cast to FloatValue_FloatVariableType holds.
			update.sliderValue.type = typeof(FloatValue_FloatVariableType).ToString();
			update.sliderValue.EditorAutoSetup("settings");
			((FloatValue_FloatVariableType)update.sliderValue.settings).variable.key = new StringValue("hp");
			update.sliderMaxValue = new FloatValue(200);
			Maki.Game.Variables.Set("hp", 50f);
			TestHost.Step(2);
			// A new Slider's maximum is 1, so the value 50 read here shows the maximum of 200 was
			// applied and did not clamp it.
			Assert.Equal(200f, slider.maxValue);
			Assert.Equal(50f, slider.value);

			Maki.Game.Variables.Set("hp", 120f);
			TestHost.Step(2);
			Assert.Equal(120f, slider.value);
		}

		// a UI click component passes a left click to its left click call and a right click to its
		// right click call
		[Fact]
		public void UIClickComponentPassesClicksByButton()
		{
			MenuSettings menu = new MenuSettings(null);
			menu.guiSystemType = GUISystemType.NewUI;
			TestHost.Boot(TestHost.Project(menu), null, true);
			GameObject button = new GameObject("Button");
			RectTransform rect = button.AddComponent<RectTransform>();
			rect.SetParent(Maki.GUI.Canvas.transform, false);
			rect.sizeDelta = new Vector2(100, 40);
			// The Image gives the button a graphic on the canvas for the click to hit.
			button.AddComponent<UnityEngine.UI.Image>();
			UIClickComponent click = button.AddComponent<UIClickComponent>();
			string clicked = "";
			click.onLeftClick = () => clicked += "left ";
			click.onRightClick = () => clicked += "right ";
			TestHost.Step(1);
			Vector3[] corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right. The
			// midpoint of the first and third is the button's centre.
			Vector2 center = (corners[0] + corners[2]) / 2;

			Assert.True(UnityEngine.EventSystems.EventSystem.current.Click(center));
			Assert.True(UnityEngine.EventSystems.EventSystem.current.Click(center, UnityEngine.EventSystems.PointerEventData.InputButton.Right));
			// The appended words record both calls in order, each made once.
			Assert.Equal("left right ", clicked);
		}
	}
}
