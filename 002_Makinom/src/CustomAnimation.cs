/*
 * Holds one configurable animation as a pair of reflection calls and a duration. Play invokes the
 * play call and returns an AnimInfo marked as custom, carrying the duration and a name built from
 * the play call. Stop only invokes the stop call, so stopping does not depend on anything Play
 * stored.
 */
using UnityEngine;
using Makinom.Reflection;

namespace Makinom
{
	/// This class contains settings to create a custom animation.
	/// 
	/// You can create any number of these to use anywhere (your own code).
	/// Each instance stores two Reflection.CallFunction objects with which
	/// you can call a class function or tell an Animator to play an
	/// animation.
	/// 
	/// You can call the animation play function with the Play function.
	/// This function will also return an AnimInfo that can be used for
	/// schematics to stop a custom animation.
	/// 
	/// You can stop the animation using the Stop function.
	/// 
	[System.Serializable]
	public class CustomAnimation : BaseData
	{
		/// <summary>
		/// Limited to zero or more; it is only passed along in the returned AnimInfo and does not
		/// limit the call itself.
		/// </summary>
		[EditorHelp("Duration (s)", "The duration of the animation in seconds.\nThis value is used in schematics to set the wait time for animation nodes.", "")]
		[EditorLimit(0.0f)]
		public float duration = 0.0f;

		[EditorInfo("Play Function", "Define the function that will be called when the animation is played.", "", endFoldout = true)]
		public CallFunction playMethod = new CallFunction();

		[EditorInfo("Stop Function", "Define the function that will be called when the animation is stopped.", "", endFoldout = true)]
		public CallFunction stopMethod = new CallFunction();


		/// Methods ///

		// Plays the animation and returns AnimInfo to use in schematics for stopping the animation.
		public AnimInfo Play(DataCall call) {
			playMethod.Call(call);

			// The play call has already run at this point. The name joins class and function, so
			// class "Hero" with function "Jump" gives "Hero.Jump".
			return new AnimInfo(AnimationSystem.Custom, playMethod.className + "." + playMethod.functionName, duration);
		}

		// Stops the animation started with the script function that returned the corresponding AnimInfo.
		public void Stop(DataCall call) {
			stopMethod.Call(call);
		}
	}
}
