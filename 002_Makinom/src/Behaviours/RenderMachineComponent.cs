/*
 * Starts its machine on render events: the game object becoming visible or invisible to the
 * cameras, and the camera/render callbacks (pre/post render, pre cull, will render object, render
 * object). Where the engine doesn't send OnBecameVisible/OnBecameInvisible, the visibility of the
 * game object's renderer is followed each frame and a change starts the machine the same way. The
 * player is the starting object.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Render Machine")]
	public class RenderMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// On which render events the machine starts.
		/// </summary>
		public RenderMachineStartSetting startSetting = new RenderMachineStartSetting();

		/// <summary>
		/// Set once the engine sent a visibility message; the renderer is no longer polled then.
		/// </summary>
		private bool visibilityMessages = false;

		/// <summary>
		/// The last polled visibility (null until the first poll).
		/// </summary>
		private bool? lastVisible = null;

		private Renderer rendererComponent;

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		private void Update()
		{
			if (!visibilityMessages &&
				(startSetting.isBecameVisible || startSetting.isBecameInvisible))
			{
				if (rendererComponent == null)
				{
					rendererComponent = GetComponent<Renderer>();
				}
				if (rendererComponent != null)
				{
					bool visible = rendererComponent.isVisible;
					// the first poll only takes the state, as an object starts invisible
					if (lastVisible.HasValue && lastVisible.Value != visible)
					{
						VisibilityChanged(visible);
					}
					else if (!lastVisible.HasValue && visible)
					{
						VisibilityChanged(true);
					}
					lastVisible = visible;
				}
			}
		}

		private void VisibilityChanged(bool visible)
		{
			if ((visible && startSetting.isBecameVisible) ||
				(!visible && startSetting.isBecameInvisible))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnBecameVisible()
		{
			visibilityMessages = true;
			VisibilityChanged(true);
		}

		private void OnBecameInvisible()
		{
			visibilityMessages = true;
			VisibilityChanged(false);
		}

		private void OnPreRender()
		{
			if (startSetting.isPreRender)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnPostRender()
		{
			if (startSetting.isPostRender)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnPreCull()
		{
			if (startSetting.isPreCull)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnWillRenderObject()
		{
			if (startSetting.isWillRenderObject)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnRenderObject()
		{
			if (startSetting.isRenderObject)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}
	}
}
