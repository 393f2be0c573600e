/*
 * The input module of the event system created for the new UI: pointer events from the mouse as
 * the standalone module sends them, but none while the game is paused, unless the focused GUI box
 * works in pause.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class MakinomInputModule : StandaloneInputModule
	{
		public override void Process()
		{
			if(Maki.Game.Paused && !this.AnyInPause())
			{
				return;
			}
			base.Process();
		}

		private bool AnyInPause()
		{
			GUIBox focus = Maki.GUI.Focus;
			return focus != null && focus.inPause;
		}
	}
}
