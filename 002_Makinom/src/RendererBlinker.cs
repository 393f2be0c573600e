/*
 * Blinks a game object visible and invisible by enabling and disabling its renderers (found in
 * the component scope). The object starts visible or invisible, stays so for the visible or
 * invisible time, then changes to the other state; each change counts as one blink, and the
 * blinking stops after the blink count, leaving the renderers in the state reached. A new blink
 * replaces a running one.
 */
using UnityEngine;

namespace Makinom
{
	[AddComponentMenu("")]
	public class RendererBlinker : MonoBehaviour
	{
		private Renderer[] renderers;

		private bool visible = true;

		private int count = 0;

		private float visibleTime = 0;

		private float invisibleTime = 0;

		private float timeout = 0;

		private bool blinking = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Starts blinking.
		/// </summary>
		/// <param name="startVisible">The object starts visible (true) or invisible (false).</param>
		/// <param name="count">The number of changes between visible and invisible.</param>
		/// <param name="visibleTime">The time in seconds the object stays visible.</param>
		/// <param name="invisibleTime">The time in seconds the object stays invisible.</param>
		/// <param name="scope">The scope of the renderers that will be used.</param>
		/// <param name="deltaTime">A custom delta time, the game's delta time is used if null.</param>
		public void Blink(bool startVisible, int count, float visibleTime, float invisibleTime, ComponentScope scope, GetFloat deltaTime)
		{
			if (ComponentHelper.IsSingleScope(scope))
			{
				Renderer renderer = ComponentHelper.GetSingle<Renderer>(gameObject, scope);
				renderers = renderer != null ? new Renderer[] { renderer } : new Renderer[0];
			}
			else
			{
				renderers = ComponentHelper.GetAll<Renderer>(gameObject, scope);
				if (renderers == null)
				{
					renderers = new Renderer[0];
				}
			}

			this.count = count;
			this.visibleTime = visibleTime;
			this.invisibleTime = invisibleTime;
			this.deltaTime = deltaTime;

			SetVisible(startVisible);
			blinking = this.count > 0;
			enabled = true;
		}

		private void SetVisible(bool value)
		{
			visible = value;
			timeout = visible ? visibleTime : invisibleTime;
			for (int i = 0; i < renderers.Length; i++)
			{
				if (renderers[i] != null)
				{
					renderers[i].enabled = visible;
				}
			}
		}

		private void Update()
		{
			if (blinking && !Maki.Game.Paused)
			{
				timeout -= deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				if (timeout <= 0)
				{
					SetVisible(!visible);
					count--;
					if (count <= 0)
					{
						blinking = false;
						enabled = false;
					}
				}
			}
		}
	}
}
