/*
 * A control machine: a machine component that is added to the player, the main camera or Makinom's
 * game object (by place type) when it becomes that place, and removed again when it's no longer
 * it. Player and camera control machines are added to the player/camera controls, so they are
 * enabled and disabled with the control's block state.
 */
using UnityEngine;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom
{
	public class ControlMachineSetting : BaseData
	{
		[EditorHelp("Place Type", "Select where the machine component will be added:\n" +
			"- Player: To the player's game object.\n" +
			"- Camera: To the main camera's game object.\n" +
			"- Game: To Makinom's game object.", "")]
		public ControlPlaceType placeType = ControlPlaceType.Player;

		[EditorInfo(separator = true)]
		public MachineComponentSetup machine = new MachineComponentSetup();

		public ControlMachineSetting()
		{
		}

		/// <summary>
		/// Adds the machine component to the game object (if it doesn't have it already) and, for
		/// the player and camera, to their controls.
		/// </summary>
		public void Add(GameObject gameObject)
		{
			if(gameObject != null)
			{
				BaseMachineComponent component = this.machine.GetComponent(gameObject);
				if(component == null)
				{
					component = this.machine.AddComponent(gameObject);
				}
				if(component != null)
				{
					if(ControlPlaceType.Player == this.placeType)
					{
						Maki.Control.AddPlayerControl(component);
					}
					else if(ControlPlaceType.Camera == this.placeType)
					{
						Maki.Control.AddCameraControl(component);
					}
				}
			}
		}

		/// <summary>
		/// Removes the machine component from the game object and from the controls.
		/// </summary>
		public void Remove(GameObject gameObject)
		{
			if(gameObject != null)
			{
				BaseMachineComponent component = this.machine.GetComponent(gameObject);
				if(component != null)
				{
					if(ControlPlaceType.Player == this.placeType)
					{
						Maki.Control.RemovePlayerControl(component);
					}
					else if(ControlPlaceType.Camera == this.placeType)
					{
						Maki.Control.RemoveCameraControl(component);
					}
					this.machine.RemoveComponent(gameObject);
				}
			}
		}
	}
}
