using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using Makinom.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// GUI boxes, dialogues and HUDs, started by the start schematic: the host reads what an OnGUI
	// pass drew (GUI.Drawn) and clicks its buttons (GUI.QueueClick), or, with the new UI, reads the
	// UI texts and clicks through the event system.
	[Collection("Engine")]
	public class GUITests
	{
		private readonly ITestOutputHelper output;

		public GUITests(ITestOutputHelper output)
		{
			this.output = output;
			EngineHost.Reset();
			// the settings and nodes are authored with a project loaded, as in the editor; the
			// runtime lives on between tests, the language chosen in one stays
			Maki.Initialize(TestHost.Project());
			Maki.Game.Language = 0;
		}

		// Clicks the button with that text, or drawn under the label with it, in the last OnGUI pass.
		private void Click(string text)
		{
			GUI.DrawnItem button = null;
			foreach(GUI.DrawnItem item in GUI.Drawn)
			{
				this.output.WriteLine(item.ToString());
				if(item.Kind == "Button")
				{
					button = item;
				}
				if(item.Text == text && button != null && button.Rect.Contains(item.Rect.center))
				{
					GUI.QueueClick(button.Rect.center);
					return;
				}
			}
			Assert.Fail("no button '" + text + "' drawn");
		}

		// the legacy GUI or the new UI
		private static MenuSettings Menu(bool newUI)
		{
			MenuSettings menu = new MenuSettings(null);
			menu.guiSystemType = newUI ? GUISystemType.NewUI : GUISystemType.LegacyGUI;
			return menu;
		}

		// A language dialogue (English, Deutsch and a cancel choice) whose "Next" logs "chosen" and
		// whose cancel logs "canceled", in a box that fades in or not.
		private static void BootLanguageDialogue(bool fadeIn, bool newUI = false)
		{
			LanguagesSettings languages = new LanguagesSettings(null);
			languages.data = new Language[] { new Language("English"), new Language("Deutsch") };
			Maki.Initialize(TestHost.Project(languages));
			GUIBoxesSettings boxes = new GUIBoxesSettings(null);
			boxes.data[0].fadeIn = fadeIn;
			boxes.data[0].fadeInTime = 0.5f;
			LanguageDialogueNode dialogue = new LanguageDialogueNode();
			dialogue.dialogue.message = new string[] { "Pick", "Pick" };
			dialogue.next = 1;
			dialogue.dialogue.allowCancel = true;
			dialogue.dialogue.cancelNext = 2;
			dialogue.dialogue.cancelButton.type = AddButtonType.Last;
			TestHost.Boot(TestHost.Project(languages, boxes, Menu(newUI)), TestHost.Linked(dialogue, Log("chosen"), Log("canceled")));
			TestHost.Step(3);
		}

		[Fact]
		public void ClickedDialogueChoiceContinuesWithIt()
		{
			BootLanguageDialogue(false);

			this.Click("Deutsch");
			TestHost.Step(3);

			Assert.Equal(1, Maki.Game.Language);
			Assert.True(Logged("chosen"));
			Assert.False(Logged("canceled"));
		}

		// the cancel choice and the cancel key both take the cancel link
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CancelTakesTheCancelLink(bool cancelKey)
		{
			BootLanguageDialogue(false);

			if(cancelKey)
			{
				Input.SetKey(KeyCode.Escape, true);
				TestHost.Step(2);
				Input.SetKey(KeyCode.Escape, false);
			}
			else
			{
				this.Click("Cancel");
			}
			TestHost.Step(3);

			Assert.Equal(0, Maki.Game.Language);
			Assert.True(Logged("canceled"));
			Assert.False(Logged("chosen"));
		}

		// a click on a box that is still fading in is not taken
		[Fact]
		public void ChoiceClickedWhileFadingInIsIgnored()
		{
			BootLanguageDialogue(true);

			this.Click("Deutsch");
			TestHost.Step(3);
			Assert.False(Logged("chosen"));

			TestHost.Step(30);
			this.Click("Deutsch");
			TestHost.Step(3);
			Assert.Equal(1, Maki.Game.Language);
			Assert.True(Logged("chosen"));
		}

		// the vertical key moves the selection; the accept key or the box's Ok button takes it
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SelectionMovedByKeyIsAccepted(bool okButton)
		{
			BootLanguageDialogue(false);

			Input.SetAxis("Vertical", -1);
			TestHost.Step(2);
			Input.SetAxis("Vertical", 0);
			if(okButton)
			{
				this.Click("Ok");
			}
			else
			{
				Input.SetKey(KeyCode.Return, true);
				TestHost.Step(2);
				Input.SetKey(KeyCode.Return, false);
			}
			TestHost.Step(3);

			Assert.Equal(1, Maki.Game.Language);
			Assert.True(Logged("chosen"));
		}

		// the new UI: the choice's button is clicked through the event system at its screen position
		[Fact]
		public void NewUIChoiceClickedContinuesWithIt()
		{
			BootLanguageDialogue(false, true);

			UnityEngine.UI.Text label = null;
			foreach(UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>())
			{
				this.output.WriteLine(text.name + " '" + text.text + "' " + text.rectTransform.position);
				if(text.text == "Deutsch")
				{
					label = text;
				}
			}
			Assert.NotNull(label);
			Vector3[] corners = new Vector3[4];
			label.rectTransform.GetWorldCorners(corners);
			Assert.True(UnityEngine.EventSystems.EventSystem.current.Click((Vector2)((corners[0] + corners[2]) / 2)));
			TestHost.Step(3);

			Assert.Equal(1, Maki.Game.Language);
			Assert.True(Logged("chosen"));
		}

		// a game option dialogue: the slider sets a custom option at once; its accept button keeps
		// the value and takes "Next", its cancel button puts the value back and takes "Cancel"
		[Theory]
		[InlineData("Done", 7.5f, "done")]
		[InlineData("Back", 0, "canceled")]
		public void GameOptionSliderIsKeptOnAcceptAndResetOnCancel(string button, float level, string log)
		{
			GameOption slider = new GameOption();
			slider.type = GameOptionType.Custom;
			slider.name = new string[] { "Level" };
			slider.variableKey = "level";
			slider.maxValue = 10;
			GameOption accept = new GameOption();
			accept.type = GameOptionType.Accept;
			accept.name = new string[] { "Done" };
			GameOption cancel = new GameOption();
			cancel.type = GameOptionType.Cancel;
			cancel.name = new string[] { "Back" };
			GameOptionDialogueNode dialogue = new GameOptionDialogueNode();
			dialogue.dialogue.message = new string[] { "Options" };
			dialogue.dialogue.gameOption = new GameOption[] { slider, accept, cancel };
			dialogue.dialogue.allowCancel = true;
			dialogue.dialogue.cancelNext = 2;
			dialogue.next = 1;
			TestHost.Boot(TestHost.Project(), TestHost.Linked(dialogue, Log("done"), Log("canceled")));
			TestHost.Step(3);

			GUI.DrawnItem field = System.Linq.Enumerable.Last(GUI.Drawn, item => item.Kind == "HorizontalSlider");
			GUI.QueueClick(new Vector2(field.Rect.x + field.Rect.width * 0.75f, field.Rect.center.y));
			TestHost.Step(3);
			Assert.Equal(7.5f, Maki.Game.Variables.GetFloat("level"), 1);
			this.Click(button);
			TestHost.Step(3);

			Assert.True(Logged(log));
			Assert.Equal(level, Maki.Game.Variables.GetFloat("level"), 1);
		}

		private static ChangeVariablesNode Set(string key, VariableType type, float value)
		{
			SchematicChangeVariable set = new SchematicChangeVariable();
			set.variable.variable.key = new SchematicString(key);
			set.variable.type = type;
			set.variable.floatValue = new SchematicFloat(value);
			set.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)set.variable.boolValue.settings).value = value != 0;
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { set };
			return change;
		}

		// an information HUD showing the global float 'score', displayed while the global bool
		// 'shown' is true (when a condition is given)
		private static HUDsSettings ScoreHUD(bool condition)
		{
			HUDsSettings huds = new HUDsSettings(null);
			TextInformationHUDElementSetting text = new TextInformationHUDElementSetting();
			text.text.text = new string[] { "Score: <var.float=score>" };
			InformationHUDElement element = new InformationHUDElement();
			element.settings = text;
			InformationHUDSetting information = new InformationHUDSetting();
			information.element = new InformationHUDElement[] { element };
			if(condition)
			{
				CheckVariable shown = new CheckVariable();
				shown.checkVariable.variable.key = new StringValue("shown");
				shown.checkVariable.type = VariableType.Bool;
				information.variableCondition.variable = new CheckVariable[] { shown };
			}
			huds.data[0].autoDisplay = true;
			huds.data[0].settings = information;
			return huds;
		}

		// the texts shown: the legacy GUI's labels of the last OnGUI pass, or the new UI's active texts
		private string ShownText()
		{
			List<string> texts = new List<string>();
			if(Maki.GUI.IsNewUI)
			{
				foreach(UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>())
				{
					texts.Add(text.text);
				}
			}
			else
			{
				foreach(GUI.DrawnItem item in GUI.Drawn)
				{
					if(item.Kind == "Label")
					{
						texts.Add(item.Text);
					}
				}
			}
			this.output.WriteLine(string.Join(" | ", texts));
			return string.Join(" ", texts);
		}

		// the HUD's text follows its variable (legacy GUI and new UI)
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void InformationHUDTextFollowsItsVariable(bool newUI)
		{
			TestHost.Boot(TestHost.Project(ScoreHUD(false), Menu(newUI)),
				TestHost.Schematic(Set("score", VariableType.Float, 10), Wait(0.5f), Set("score", VariableType.Float, 25)), true);
			TestHost.Step(5);
			Assert.Contains("Score: 10", this.ShownText());

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.Contains("Score: 25", this.ShownText());
		}

		// the HUD closes while its condition fails and, shown again, still follows its variable
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void HUDHiddenByItsConditionFollowsAgainWhenShown(bool newUI)
		{
			TestHost.Boot(TestHost.Project(ScoreHUD(true), Menu(newUI)), TestHost.Schematic(
				Set("score", VariableType.Float, 10), Set("shown", VariableType.Bool, 1), Wait(0.5f),
				Set("shown", VariableType.Bool, 0), Wait(0.5f),
				Set("shown", VariableType.Bool, 1), Wait(0.5f), Set("score", VariableType.Float, 25)), true);
			TestHost.Step(15);
			Assert.Contains("Score: 10", this.ShownText());
			TestHost.Step(30);
			Assert.DoesNotContain("Score", this.ShownText());
			TestHost.Step(30);
			Assert.Contains("Score: 10", this.ShownText());

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.Contains("Score: 25", this.ShownText());
		}

		// a HUD for the player shows the player's object variable
		[Fact]
		public void PlayerHUDShowsThePlayersVariable()
		{
			HUDsSettings huds = ScoreHUD(false);
			InformationHUDSetting information = (InformationHUDSetting)huds.data[0].settings;
			information.user = HUDUser.Player;
			TextHUD text = ((TextInformationHUDElementSetting)information.element[0].settings).text;
			text.text = new string[] { "HP: <var.float=hp>" };
			text.variableOrigin.origin = VariableOriginSimple.Object;
			text.variableOrigin.fromObject = new GameObjectSelection();
			AddComponentNode variables = new AddComponentNode();
			variables.componentName = "ObjectVariablesComponent";
			variables.waitBetween = false;
			ChangeVariablesNode hp = Set("hp", VariableType.Float, 30);
			hp.change.variable[0].variable.variable.origin = ListVariableOrigin.Object;
			hp.change.variable[0].variable.variable.fromObject = new SchematicObjectSelection();

			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(variables, hp, new SetPlayerNode()), true);
			TestHost.Step(5);
			Assert.Contains("HP: 30", this.ShownText());
		}

		// a click on a HUD element (mouse pressed and released on it) calls its global machine
		[Fact]
		public void ClickedHUDElementCallsItsGlobalMachine()
		{
			MakinomSchematicAsset clicked = TestHost.Schematic(Log("clicked"));
			Resources.Register(clicked.name, clicked);
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			GlobalMachine machine = new GlobalMachine();
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = clicked;
			machines.data = new GlobalMachine[] { machine };
			HUDsSettings huds = ScoreHUD(false);
			TextInformationHUDElementSetting text = (TextInformationHUDElementSetting)((InformationHUDSetting)huds.data[0].settings).element[0].settings;
			text.click.clickAction = new HUDClickAction[] { new HUDClickAction() };

			TestHost.Boot(TestHost.Project(huds, machines), TestHost.Schematic(Set("score", VariableType.Float, 10)), true);
			TestHost.Step(5);
			GUI.DrawnItem label = System.Linq.Enumerable.Single(GUI.Drawn, item => item.Text == "Score: 10");
			Input.SetMousePosition(new Vector3(label.Rect.center.x, Screen.height - label.Rect.center.y, 0));
			Input.SetMouseButton(0, true);
			TestHost.Step(2);
			Assert.False(Logged("clicked"));
			Input.SetMouseButton(0, false);
			TestHost.Step(3);

			Assert.True(Logged("clicked"));
		}

		// a schematic opens a HUD (not displayed by itself) and closes it again
		[Fact]
		public void CallHUDNodeOpensAndClosesTheHUD()
		{
			HUDsSettings huds = ScoreHUD(false);
			huds.data[0].autoDisplay = false;
			CallHUDNode open = new CallHUDNode();
			CallHUDNode close = new CallHUDNode();
			close.close = true;

			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(Set("score", VariableType.Float, 10), Wait(0.2f),
				open, Wait(0.5f), close), true);
			TestHost.Step(5);
			Assert.DoesNotContain("Score", this.ShownText());
			TestHost.Step(20);
			Assert.Contains("Score: 10", this.ShownText());

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.DoesNotContain("Score", this.ShownText());
		}

		// An information HUD element: a value bar of the float variable within 0-100.
		private static InformationHUDElement ValueBar(string key)
		{
			ValueBarInformationHUDElementSetting bar = new ValueBarInformationHUDElementSetting();
			bar.valueBar.value.type = typeof(FloatValue_FloatVariableType).ToString();
			bar.valueBar.value.EditorAutoSetup("settings");
			((FloatValue_FloatVariableType)bar.valueBar.value.settings).variable.key = new StringValue(key);
			bar.valueBar.maxValue = new FloatValue(100);
			InformationHUDElement element = new InformationHUDElement();
			element.type = typeof(ValueBarInformationHUDElementSetting).ToString();
			element.settings = bar;
			return element;
		}

		// a value bar element fills its width (100 of the box's 400) by its variable within 0-100
		[Fact]
		public void ValueBarFillsByItsVariable()
		{
			HUDsSettings huds = new HUDsSettings(null);
			InformationHUDElement element = ValueBar("hp");
			InformationHUDSetting information = new InformationHUDSetting();
			information.element = new InformationHUDElement[] { element };
			huds.data[0].autoDisplay = true;
			huds.data[0].settings = information;

			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(Set("hp", VariableType.Float, 25)), true);
			TestHost.Step(5);

			GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
			GUI.DrawnItem filled = System.Linq.Enumerable.Single(GUI.Drawn, item => item.Kind == "Texture");
			Assert.Equal(25f / 400f, filled.Rect.width / box.Rect.width, 3);
		}

		// the HUD starts in its toggle key's start state; each press of the key (for a frame)
		// flips it
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void HUDToggleKeyFlipsTheHUDFromItsStartState(bool startShown)
		{
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Toggle", KeyCode.H, KeyCode.None) };
			HUDsSettings huds = ScoreHUD(false);
			huds.data[0].toggleKey.useKey = true;
			huds.data[0].toggleKey.toggleStartState = startShown;

			TestHost.Boot(TestHost.Project(keys, huds), TestHost.Schematic(Set("score", VariableType.Float, 10)), true);
			for(int i = 0; i < 3; i++)
			{
				TestHost.Step(4);
				Assert.Equal(startShown == (i % 2 == 0), this.ShownText().Contains("Score: 10"));
				Input.SetKey(KeyCode.H, true);
				TestHost.Step(1);
				Input.SetKey(KeyCode.H, false);
			}
		}

		// each object with an Add HUD component gets a box of the HUD showing its own variable,
		// until the object is destroyed
		[Fact]
		public void AddHUDComponentShowsTheHUDForItsObject()
		{
			HUDsSettings huds = ScoreHUD(false);
			huds.data[0].autoDisplay = false;
			TextHUD text = ((TextInformationHUDElementSetting)((InformationHUDSetting)huds.data[0].settings).element[0].settings).text;
			text.text = new string[] { "HP: <var.float=hp>" };
			text.variableOrigin.origin = VariableOriginSimple.Object;
			text.variableOrigin.fromObject = new GameObjectSelection();
			TestHost.Boot(TestHost.Project(huds), null, true);
			TestHost.Step(2);

			GameObject enemy = null;
			for(int i = 1; i <= 2; i++)
			{
				enemy = new GameObject("Enemy " + i);
				ObjectVariablesComponent variables = enemy.AddComponent<ObjectVariablesComponent>();
				variables.localVariables = true;
				variables.Handler.Set("hp", 10f * i);
				enemy.AddComponent<AddHUDComponent>();
			}
			TestHost.Step(5);

			string shown = this.ShownText();
			Assert.Contains("HP: 10", shown);
			Assert.Contains("HP: 20", shown);

			// a destroyed object's box goes, the others stay
			Object.Destroy(enemy);
			TestHost.Step(5);
			Assert.Equal("HP: 10", this.ShownText());
		}

		// a control HUD's positive button, pressed with the mouse, presses its input key, which a
		// waiting schematic takes
		[Fact]
		public void ControlHUDButtonPressesItsInputKey()
		{
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Pause", KeyCode.P, KeyCode.None), new InputKey("Interact", KeyCode.Return, KeyCode.None),
				new InputKey("Fire", KeyCode.None, KeyCode.None) };
			HUDsSettings huds = new HUDsSettings(null);
			ControlControlHUDElementSetting button = new ControlControlHUDElementSetting();
			button.control.inputKeyID = 2;
			ControlHUDSetting control = new ControlHUDSetting();
			control.element = new ControlHUDElement[] { new ControlHUDElement() };
			control.element[0].settings = button;
			huds.data[0].type = typeof(ControlHUDSetting).ToString();
			huds.data[0].settings = control;
			huds.data[0].autoDisplay = true;
			WaitForInputForkNode wait = new WaitForInputForkNode();
			wait.inputKey = new SchematicInputKeyCheck[] { new SchematicInputKeyCheck() };
			wait.inputKey[0].inputKeyID = 2;
			wait.inputKey[0].next = 1;

			TestHost.Boot(TestHost.Project(keys, huds), TestHost.Linked(wait, Log("fired")), true);
			TestHost.Step(5);
			Assert.False(Logged("fired"));
			GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
			Vector2 inside = box.Rect.position + new Vector2(box.Rect.width * 0.1f, box.Rect.height * 0.1f);
			Input.SetMousePosition(new Vector3(inside.x, Screen.height - inside.y, 0));
			Input.SetMouseButton(0, true);
			TestHost.Step(3);

			Assert.True(Logged("fired"));
			Input.SetMouseButton(0, false);
			TestHost.Step(2);
		}

		// a control HUD's joystick dragged from its centre sets its keys' axes by the offset
		// within its range (up is positive)
		[Fact]
		public void ControlHUDJoystickSetsItsAxesByTheDrag()
		{
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Pause", KeyCode.P, KeyCode.None), new InputKey("Interact", KeyCode.Return, KeyCode.None),
				new InputKey("Horizontal", KeyCode.None, KeyCode.None), new InputKey("Vertical", KeyCode.None, KeyCode.None) };
			HUDsSettings huds = new HUDsSettings(null);
			ControlControlHUDElementSetting joystick = new ControlControlHUDElementSetting();
			joystick.control.type = VirtualControlType.Joystick;
			joystick.control.inputKeyID = 2;
			joystick.control.verticalInputKeyID = 3;
			ControlHUDSetting control = new ControlHUDSetting();
			control.element = new ControlHUDElement[] { new ControlHUDElement() };
			control.element[0].settings = joystick;
			huds.data[0].type = typeof(ControlHUDSetting).ToString();
			huds.data[0].settings = control;
			huds.data[0].autoDisplay = true;
			TestHost.Boot(TestHost.Project(keys, huds), null, true);
			TestHost.Step(5);

			// the GUI layer is scaled to the screen: the drawn box's screen width against its 400
			GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
			float scale = box.Rect.width / 400;
			Vector4 padding = Maki.GUIBoxes.Get(0).boxPadding;
			Vector2 center = box.Rect.position + new Vector2(padding.x + 50, padding.y + 50) * scale;
			Input.SetMousePosition(new Vector3(center.x, Screen.height - center.y, 0));
			Input.SetMouseButton(0, true);
			TestHost.Step(2);
			Input.SetMousePosition(new Vector3(center.x + 25 * scale, Screen.height - center.y + 10 * scale, 0));
			TestHost.Step(2);

			Assert.Equal(0.5f, Maki.InputKeys.Get(2).GetAxis(Maki.Control.InputID), 3);
			Assert.Equal(0.2f, Maki.InputKeys.Get(3).GetAxis(Maki.Control.InputID), 3);
			// the runtime lives on between tests: let go of the mouse
			Input.SetMouseButton(0, false);
			TestHost.Step(2);
		}

		// with the new UI a control HUD's button is an image on the canvas, swapped for its pressed
		// image while the mouse holds it
		[Fact]
		public void NewUIControlHUDShowsThePressedImageWhileHeld()
		{
			HUDsSettings huds = new HUDsSettings(null);
			ControlControlHUDElementSetting button = new ControlControlHUDElementSetting();
			button.control.image = Image("Button");
			button.control.usePressed = true;
			button.control.pressedImage = Image("Pressed");
			button.control.pressedImageBounds = new HUDImageBounds();
			ControlHUDSetting control = new ControlHUDSetting();
			control.element = new ControlHUDElement[] { new ControlHUDElement() };
			control.element[0].settings = button;
			huds.data[0].type = typeof(ControlHUDSetting).ToString();
			huds.data[0].settings = control;
			huds.data[0].autoDisplay = true;
			TestHost.Boot(TestHost.Project(huds, Menu(true)), null, true);
			TestHost.Step(5);
			Assert.Equal("Button", ShownImage());

			Vector2 inside = new Vector2(Screen.width * 0.02f, Screen.height * 0.98f);
			Input.SetMousePosition(inside);
			Input.SetMouseButton(0, true);
			TestHost.Step(3);
			Assert.Equal("Pressed", ShownImage());
			Input.SetMouseButton(0, false);
			TestHost.Step(3);
			Assert.Equal("Button", ShownImage());
		}

		private static BaseImage Image(string name)
		{
			Texture2D texture = new Texture2D(4, 4);
			texture.name = name;
			Resources.Register(name, texture);
			BaseImage image = new BaseImage();
			((ReferenceAssetSource<Texture>)image.image.settings).asset = texture;
			return image;
		}

		// the texture of the one active image of the HUD's box on the canvas
		private static string ShownImage()
		{
			Makinom.Behaviours.GUIBoxComponent box = Object.FindObjectOfType<Makinom.Behaviours.GUIBoxComponent>();
			return System.Linq.Enumerable.Single(box.GetComponentsInChildren<UnityEngine.UI.RawImage>(),
				image => image.texture != null && image.gameObject.activeInHierarchy).texture.name;
		}

		// an interaction HUD shows while an interaction is in the player's range
		[Fact]
		public void InteractionHUDShowsWhileAnInteractionIsInRange()
		{
			HUDsSettings huds = new HUDsSettings(null);
			TextInteractionHUDElementSetting text = new TextInteractionHUDElementSetting();
			text.text.text = new string[] { "Open" };
			InteractionHUDElement element = new InteractionHUDElement();
			element.settings = text;
			InteractionHUDSetting interaction = new InteractionHUDSetting();
			interaction.element = new InteractionHUDElement[] { element };
			huds.data[0].type = typeof(InteractionHUDSetting).ToString();
			huds.data[0].settings = interaction;
			huds.data[0].autoDisplay = true;
			TestHost.Boot(TestHost.Project(huds), null, true);
			GameObject player = new GameObject("Player");
			SphereCollider range = player.AddComponent<SphereCollider>();
			range.isTrigger = true;
			range.radius = 2;
			player.AddComponent<Rigidbody>().isKinematic = true;
			player.AddComponent<InteractionController>();
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			GameObject door = new GameObject("Door");
			door.transform.position = new Vector3(5, 0, 0);
			door.AddComponent<BoxCollider>();
			InteractionMachineComponent machine = door.AddComponent<InteractionMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(Log("opened"));
			machine.startSetting.isInteract = true;
			TestHost.Step(5);
			Assert.DoesNotContain("Open", this.ShownText());

			door.transform.position = new Vector3(1, 0, 0);
			TestHost.Step(5);
			Assert.Contains("Open", this.ShownText());
			door.transform.position = new Vector3(5, 0, 0);
			TestHost.Step(5);
			Assert.DoesNotContain("Open", this.ShownText());
		}

		// a tooltip HUD shows a value bar of the variable of the scene object under the cursor
		// (filling its 100 of the box's 400 by it)
		[Fact]
		public void TooltipHUDShowsForTheSceneObjectUnderTheCursor()
		{
			HUDsSettings huds = new HUDsSettings(null);
			ValueBarTooltipHUDElementSetting bar = new ValueBarTooltipHUDElementSetting();
			bar.valueBar.value.type = typeof(FloatValue_FloatVariableType).ToString();
			bar.valueBar.value.EditorAutoSetup("settings");
			BaseVariableGet hp = ((FloatValue_FloatVariableType)bar.valueBar.value.settings).variable;
			hp.key = new StringValue("hp");
			hp.origin = ListVariableOriginSimple.Object;
			hp.fromObject = new GameObjectSelection();
			bar.valueBar.maxValue = new FloatValue(100);
			TooltipHUDElement element = new TooltipHUDElement();
			element.settings = bar;
			TooltipHUDSetting tooltip = new TooltipHUDSetting();
			tooltip.element = new TooltipHUDElement[] { element };
			huds.data[0].type = typeof(TooltipHUDSetting).ToString();
			huds.data[0].settings = tooltip;
			huds.data[0].autoDisplay = true;
			TestHost.Boot(TestHost.Project(huds), null, true);
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			Vector3[] at = new Vector3[] { new Vector3(-2, 0, 10), new Vector3(2, 0, 10) };
			for(int i = 0; i < 2; i++)
			{
				GameObject chest = new GameObject("Chest " + i);
				chest.transform.position = at[i];
				chest.AddComponent<BoxCollider>();
				chest.AddComponent<SceneObjectComponent>();
				ObjectVariablesComponent variables = chest.AddComponent<ObjectVariablesComponent>();
				variables.localVariables = true;
				variables.Handler.Set("hp", 40f + 40 * i);
			}
			Input.SetMousePosition(new Vector3(0, 0, 0));
			TestHost.Step(5);
			Assert.DoesNotContain(GUI.Drawn, item => item.Kind == "Texture");

			for(int i = 0; i < 2; i++)
			{
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(at[i]));
				TestHost.Step(5);
				GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
				GUI.DrawnItem filled = System.Linq.Enumerable.Single(GUI.Drawn, item => item.Kind == "Texture");
				Assert.Equal((40f + 40 * i) / 400f, filled.Rect.width / box.Rect.width, 3);
			}
		}

		// the scene object type's cursor change shows while the mouse is over a scene object
		[Fact]
		public void SceneObjectUnderTheMouseShowsItsTypesCursor()
		{
			Texture2D hand = new Texture2D(4, 4);
			hand.name = "Hand";
			Resources.Register("Hand", hand);
			SceneObjectTypesSettings types = new SceneObjectTypesSettings(null);
			CursorChange cursor = types.data[0].cursorChange;
			cursor.useCursor = true;
			((ReferenceAssetSource<Texture2D>)cursor.texture.settings).asset = hand;
			TestHost.Boot(TestHost.Project(types), null, true);
			new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
			GameObject chest = new GameObject("Chest", typeof(BoxCollider), typeof(SceneObjectComponent));
			chest.transform.position = new Vector3(0, 0, 10);
			Input.SetMousePosition(Camera.main.WorldToScreenPoint(chest.transform.position));
			TestHost.Step(3);
			Assert.Same(hand, Cursor.Texture);

			Input.SetMousePosition(new Vector3(0, 0, 0));
			TestHost.Step(3);
			Assert.Null(Cursor.Texture);
		}

		// the auto save slot dialogue lists the project's auto save slots and a cancel choice; the
		// clicked slot becomes the game's auto save slot, the cancel choice keeps it
		[Theory]
		[InlineData(1, "picked", 1)]
		[InlineData(3, "canceled", 0)]
		public void AutoSaveSlotDialogueSetsTheClickedSlot(int button, string log, int slot)
		{
			SaveGameMenuSettings saveMenu = new SaveGameMenuSettings(null);
			saveMenu.autoSaveSlots = 3;
			AutoSaveSlotDialogueNode dialogue = new AutoSaveSlotDialogueNode();
			dialogue.dialogue.message = new string[] { "Slot" };
			dialogue.dialogue.allowCancel = true;
			dialogue.dialogue.cancelButton.type = AddButtonType.Last;
			dialogue.dialogue.cancelNext = 2;
			dialogue.next = 1;
			Maki.Game.AutoSaveSlot = 0;
			TestHost.Boot(TestHost.Project(saveMenu), TestHost.Linked(dialogue, Log("picked"), Log("canceled")));
			TestHost.Step(3);

			List<GUI.DrawnItem> buttons = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GUI.Drawn, item => item.Kind == "Button"));
			Assert.Equal(4, buttons.Count);
			GUI.QueueClick(buttons[button].Rect.center);
			TestHost.Step(3);

			Assert.True(Logged(log));
			Assert.False(Logged(log == "picked" ? "canceled" : "picked"));
			Assert.Equal(slot, Maki.Game.AutoSaveSlot);
		}

		// with the new UI the HUD's box is an object on the canvas holding the text element's text
		// and the value bar's filled image, a quarter of the bar's 100 wide
		[Fact]
		public void NewUIHUDBoxHoldsItsTextAndBarImage()
		{
			HUDsSettings huds = ScoreHUD(false);
			InformationHUDSetting information = (InformationHUDSetting)huds.data[0].settings;
			InformationHUDElement element = ValueBar("score");
			element.bounds.position = new Vector2(0, 50);
			information.element = new InformationHUDElement[] { information.element[0], element };

			TestHost.Boot(TestHost.Project(huds, Menu(true)), TestHost.Schematic(Set("score", VariableType.Float, 25)), true);
			TestHost.Step(5);

			Makinom.Behaviours.GUIBoxComponent box = Object.FindObjectOfType<Makinom.Behaviours.GUIBoxComponent>();
			Assert.NotNull(box);
			Assert.Same(Maki.GUI.Canvas, box.GetComponentInParent<Canvas>());
			UnityEngine.UI.Text[] texts = box.GetComponentsInChildren<UnityEngine.UI.Text>();
			Assert.Contains(texts, text => text.text == "Score: 25");
			Assert.Contains(box.GetComponentsInChildren<UnityEngine.UI.RawImage>(),
				image => image.texture != null && Mathf.Approximately(image.rectTransform.rect.width, 25));
		}

		// a key (or axis) held for two frames and let go for two
		private static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			TestHost.Step(2);
			Input.SetKey(key, false);
			TestHost.Step(2);
		}

		private static void PressVertical(float value)
		{
			Input.SetAxis("Vertical", value);
			TestHost.Step(2);
			Input.SetAxis("Vertical", 0);
			TestHost.Step(2);
		}

		// the labels of the last OnGUI pass
		private static List<string> Labels()
		{
			return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
				System.Linq.Enumerable.Where(GUI.Drawn, item => item.Kind == "Label"), item => item.Text));
		}

		// a language dialogue in the given GUI box whose "Next" logs the text
		private static MakinomSchematicAsset LanguageDialogue(string message, int guiBoxID, string log)
		{
			LanguageDialogueNode dialogue = new LanguageDialogueNode();
			dialogue.dialogue.message = new string[] { message, message };
			dialogue.dialogue.guiBoxID = guiBoxID;
			dialogue.next = 1;
			return TestHost.Linked(dialogue, Log(log));
		}

		private static LanguagesSettings TwoLanguages()
		{
			LanguagesSettings languages = new LanguagesSettings(null);
			languages.data = new Language[] { new Language("English"), new Language("Deutsch") };
			return languages;
		}

		// the dialogue's title is shown in the name box, its message with the variable's text code
		// replaced and the icon from the resources in the proportions its code gives
		[Fact]
		public void DialogueShowsTitleAndMessageWithTextCodesReplaced()
		{
			Resources.Register("Icons/Star", new Texture2D(4, 4));
			LanguageDialogueNode dialogue = new LanguageDialogueNode();
			dialogue.dialogue.message = new string[] { "You have <var.float=score> points <resources.icon=Icons/Star w=8 h=16>" };
			dialogue.dialogue.useTitle = true;
			dialogue.dialogue.title = new string[] { "Language" };
			TestHost.Boot(TestHost.Project(TwoLanguages()), TestHost.Schematic(Set("score", VariableType.Float, 7), dialogue));
			TestHost.Step(3);

			List<string> labels = Labels();
			Assert.Contains("Language", labels);
			Assert.Contains("You have 7 points ", labels);
			Assert.Contains("Deutsch", labels);
			GUI.DrawnItem star = System.Linq.Enumerable.Single(GUI.Drawn, item => item.Kind == "Texture");
			Assert.Equal(0.5f, star.Rect.width / star.Rect.height, 3);
			// the runtime lives on between tests: close the dialogue
			Press(KeyCode.Return);
			Assert.True(TestHost.RunMachines(10));
		}

		// the vertical key moves the selection one choice a press, wrapping at both ends: up from
		// the first choice is the last (cancel), three times down from the first is the first again
		[Theory]
		[InlineData(1, 1, "canceled")]
		[InlineData(-1, 3, "chosen")]
		public void SelectionWrapsAtTheEnds(float axis, int presses, string log)
		{
			BootLanguageDialogue(false);

			for(int i = 0; i < presses; i++)
			{
				PressVertical(axis);
			}
			Press(KeyCode.Return);
			TestHost.Step(3);

			Assert.True(Logged(log));
			Assert.False(Logged(log == "chosen" ? "canceled" : "chosen"));
			Assert.Equal(0, Maki.Game.Language);
		}

		// a box fading out is still drawn, fading, takes no clicks, and the schematic goes on when
		// it has faded out
		[Fact]
		public void BoxFadingOutTakesNoClicksAndContinuesWhenFaded()
		{
			GUIBoxesSettings boxes = new GUIBoxesSettings(null);
			boxes.data[0].fadeOut = true;
			boxes.data[0].fadeOutTime = 0.5f;
			TestHost.Boot(TestHost.Project(TwoLanguages(), boxes), LanguageDialogue("Pick", 0, "chosen"));
			TestHost.Step(3);

			this.Click("Deutsch");
			TestHost.Step(15);
			Assert.False(Logged("chosen"));
			GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
			Assert.InRange(box.Color.a, 0.35f, 0.65f);
			this.Click("English");
			TestHost.Step(20);

			Assert.True(Logged("chosen"));
			Assert.Equal(1, Maki.Game.Language);
			Assert.DoesNotContain(GUI.Drawn, item => item.Kind == "Box");
		}

		// of three dialogues open at once the last opened takes the keys; when it closes, the one
		// opened before it takes them
		[Fact]
		public void LastOpenedBoxTakesTheKeysAndHandsThemBack()
		{
			TestHost.Boot(TestHost.Project(TwoLanguages()), LanguageDialogue("A", 0, "A"));
			TestHost.Step(2);
			Auto("B", LanguageDialogue("B", 0, "B")).gameObject.SetActive(true);
			TestHost.Step(2);
			Auto("C", LanguageDialogue("C", 0, "C")).gameObject.SetActive(true);
			TestHost.Step(3);

			string[] order = new string[] { "C", "B", "A" };
			for(int i = 0; i < order.Length; i++)
			{
				Press(KeyCode.Return);
				TestHost.Step(2);
				for(int j = 0; j < order.Length; j++)
				{
					Assert.Equal(j <= i, Logged(order[j]));
				}
			}
		}

		// a click on a choice of a box that isn't focused only focuses that box; then it takes the keys
		[Fact]
		public void ClickOnUnfocusedBoxOnlyFocusesIt()
		{
			GUIBoxesSettings boxes = new GUIBoxesSettings(null);
			GUIBoxSetting second = new GUIBoxSetting("Second");
			second.boxBounds = new Rect(500, 0, 400, 200);
			boxes.data = new GUIBoxSetting[] { boxes.data[0], second };
			TestHost.Boot(TestHost.Project(TwoLanguages(), boxes), LanguageDialogue("A", 0, "A"));
			TestHost.Step(2);
			Auto("B", LanguageDialogue("B", 1, "B")).gameObject.SetActive(true);
			TestHost.Step(3);

			// the mouse is where it clicks
			GUI.DrawnItem english = System.Linq.Enumerable.First(GUI.Drawn, item => item.Text == "English");
			Input.SetMousePosition(new Vector3(english.Rect.center.x, Screen.height - english.Rect.center.y, 0));
			this.Click("English");
			TestHost.Step(3);
			Assert.False(Logged("A"));
			Assert.False(Logged("B"));

			Press(KeyCode.Return);
			TestHost.Step(2);
			Assert.True(Logged("A"));
			Assert.False(Logged("B"));
			Press(KeyCode.Return);
			TestHost.Step(2);
			Assert.True(Logged("B"));
		}

		// a HUD element with a variable condition shows only while it holds, following the variable
		[Fact]
		public void HUDElementShowsWhileItsConditionHolds()
		{
			HUDsSettings huds = ScoreHUD(false);
			InformationHUDSetting information = (InformationHUDSetting)huds.data[0].settings;
			TextInformationHUDElementSetting text = new TextInformationHUDElementSetting();
			text.text.text = new string[] { "Bonus!" };
			InformationHUDElement bonus = new InformationHUDElement();
			bonus.settings = text;
			bonus.bounds.position = new Vector2(0, 50);
			bonus.useVariableCondition = true;
			bonus.variableCondition = new VariableCondition();
			CheckVariable check = new CheckVariable();
			check.checkVariable.variable.key = new StringValue("bonus");
			check.checkVariable.type = VariableType.Bool;
			bonus.variableCondition.variable = new CheckVariable[] { check };
			information.element = new InformationHUDElement[] { information.element[0], bonus };

			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(Set("score", VariableType.Float, 10),
				Set("bonus", VariableType.Bool, 0), Wait(0.5f), Set("bonus", VariableType.Bool, 1), Wait(0.5f),
				Set("bonus", VariableType.Bool, 0)), true);
			TestHost.Step(15);
			Assert.Contains("Score: 10", this.ShownText());
			Assert.DoesNotContain("Bonus!", this.ShownText());
			TestHost.Step(30);
			Assert.Contains("Bonus!", this.ShownText());
			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.DoesNotContain("Bonus!", this.ShownText());
			Assert.Contains("Score: 10", this.ShownText());
		}

		// the filled width of the value bar against the box's width (the bar is 100 of the box's 400)
		private static float FilledPart()
		{
			GUI.DrawnItem box = System.Linq.Enumerable.First(GUI.Drawn, item => item.Kind == "Box");
			float width = 0;
			foreach(GUI.DrawnItem item in GUI.Drawn)
			{
				if(item.Kind == "Texture")
				{
					width += item.Rect.width;
				}
			}
			return width / box.Rect.width;
		}

		// a value bar's filling stops at its maximum (the bar's full 100) and, when the variable
		// changes, at its minimum (nothing filled)
		[Fact]
		public void ValueBarIsClampedToItsMinimumAndMaximum()
		{
			HUDsSettings huds = ScoreHUD(false);
			InformationHUDSetting information = (InformationHUDSetting)huds.data[0].settings;
			InformationHUDElement element = ValueBar("score");
			information.element = new InformationHUDElement[] { element };

			TestHost.Boot(TestHost.Project(huds), TestHost.Schematic(Set("score", VariableType.Float, 150),
				Wait(0.5f), Set("score", VariableType.Float, -20)), true);
			TestHost.Step(5);
			Assert.Equal(100f / 400f, FilledPart(), 3);

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(2);
			Assert.Equal(0f, FilledPart(), 3);
		}

		// the load menu hides the auto save slot without a file and shows the empty slot inactive:
		// a click on it is not taken, the file's slot is
		[Fact]
		public void LoadMenuHidesAndDisablesSlotsWithoutFiles()
		{
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "makinom-gui-" + System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			Application.SetPersistentDataPath(folder);
			ProjectAsset project = TestHost.Project(new GUIBoxesSettings(null));
			DataObject save = new DataObject();
			save.Set<string>("saveGameType", "File");
			save.Set<int>("autoSaveSlots", 1);
			save.Set<int>("saveSlots", 2);
			project.SetData("saveGameMenu", save.GetDataFile("saveGameMenu", false));
			Maki.Initialize(project);
			Maki.Game.Variables.Set("score", 5f);
			Maki.SaveGame.Save(1);
			Maki.Game.Variables.Set("score", 0f);
			SaveGameMenuNode load = new SaveGameMenuNode();
			load.type = SaveMenuType.Load;
			TestHost.Boot(project, TestHost.Schematic(load, Log("not loaded")));
			TestHost.Step(3);

			List<string> labels = Labels();
			Assert.Contains("Empty 1", labels);
			Assert.Contains("File 2", labels);
			Assert.DoesNotContain(labels, label => label.Contains("A1"));
			this.Click("Empty 1");
			TestHost.Step(30);
			Assert.Contains("Empty 1", Labels());
			Assert.Equal(0, Maki.Game.Variables.GetFloat("score"));

			this.Click("File 2");
			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(30);
			Assert.Equal(5, Maki.Game.Variables.GetFloat("score"));
			Assert.False(Logged("not loaded"));
		}
	}
}
