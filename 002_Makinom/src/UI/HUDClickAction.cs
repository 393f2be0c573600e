/*
 * One action of a HUD element that runs when the element is clicked: call a global machine, toggle
 * a HUD, or start the tagged machines of the HUD's user that match the tags. A click only counts if
 * no other element consumed it yet and, when a maximum click time is set, the button was released
 * within that time. An action that runs can consume the click, so no element behind it reacts.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	public class HUDClickAction : BaseData
	{
		[EditorHelp("Click Type", "Select what happens when clicking:\n- Global Machine: A global machine will be called (the HUD's user is the machine object, the player the starting object).\n- Toggle HUD: A HUD will be toggled.\n- Tagged Machine: The tagged machines of the HUD's user matching the tags will be started.", "")]
		public HUDClickType type = HUDClickType.GlobalMachine;

		[EditorHelp("Global Machine", "Select the global machine that will be called.", "")]
		[EditorInfo(DataType.GlobalMachine)]
		[EditorLayout("type", HUDClickType.GlobalMachine, endCheckGroup = true)]
		public int globalMachineID = 0;

		[EditorLayout("type", HUDClickType.ToggleHUD, endCheckGroup = true, autoInit = true)]
		public HUDToggle toggle;

		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorLayout("type", HUDClickType.TaggedMachine)]
		public Needed needed = Needed.One;

		[EditorHelp("Tag", "Define the tag that will be used to start tagged machines.", "")]
		[EditorArray(false, "Add Tag", "Adds a tag that will be used to start tagged machines.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorLayout(endCheckGroup = true)]
		public string[] tag = new string[0];

		[EditorHelp("Max Click Time (s)", "The click is only used if the mouse button/touch is released within this time in seconds.\nSet to 0 to use all clicks.", "")]
		[EditorInfo(separator = true)]
		[EditorLimit(0.0f)]
		public float maxClickTime = 0;

		[EditorHelp("Consume Click", "The click is consumed, i.e. other HUD elements or GUI boxes won't react to it.", "")]
		public bool consumeClick = true;

		public HUDClickAction()
		{
		}

		/// <summary>
		/// Runs the action for the user; true if it ran.
		/// </summary>
		public bool Click(GameObject user, float releasedAfter, ref bool clickConsumed)
		{
			if(clickConsumed || (maxClickTime > 0 && releasedAfter > maxClickTime))
			{
				return false;
			}

			bool clicked = false;
			if(HUDClickType.GlobalMachine == type)
			{
				if(globalMachineID >= 0 && globalMachineID < Maki.GlobalMachines.Count)
				{
					Maki.GlobalMachines.Get(globalMachineID).Call(user, Maki.Game.Player.GameObject, null);
					clicked = true;
				}
			}
			else if(HUDClickType.ToggleHUD == type)
			{
				if(toggle != null)
				{
					toggle.Use();
					clicked = true;
				}
			}
			else if(HUDClickType.TaggedMachine == type)
			{
				if(user != null)
				{
					TaggedMachineComponent[] machines = user.GetComponentsInChildren<TaggedMachineComponent>();
					for(int i = 0; i < machines.Length; i++)
					{
						if(machines[i] != null && machines[i].enabled)
						{
							machines[i].StartTag(Maki.Game.Player.GameObject, tag, needed, null, null);
							clicked = true;
						}
					}
				}
			}

			if(clicked && consumeClick)
			{
				clickConsumed = true;
			}
			return clicked;
		}
	}
}
