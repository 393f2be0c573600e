/*
 * Works out where floating text appears on a game object and creates the holder object there. Each
 * position is a base offset plus a random offset per axis. The settings pick one position either
 * at random or in order, with an optional timed reset to the first, and keep the order state
 * between calls. CreateObjects finds the child transform, applies the local-space offset,
 * optionally parents the holder and adds the FlyingText component.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class FlyingTextPosition : BaseData
	{
		[EditorHelp("Base Offset", "The base offset used on the game object's position.", "")]
		public Vector3	baseOffset		= Vector3.zero;
		[EditorHelp("Random Offset From", "The random offset added to the base offset.\nWill generate a random number for every axis based on the from-to values.", "")]
		public Vector3	randomOffsetFrom= Vector3.zero;
		[EditorHelp("Random Offset To", "The random offset added to the base offset.\nWill generate a random number for every axis based on the from-to values.", "")]
		public Vector3	randomOffsetTo	= Vector3.zero;

		/// <summary>
		/// Each axis draws its own random value between its from and to values. For example, base
		/// (0,2,0) with from (-1,0,0) and to (1,0,0) varies only x around 0, while y stays 2 and z
		/// stays 0.
		/// </summary>
		public Vector3	Position		{ get { return baseOffset + new Vector3(UnityWrapper.Range(randomOffsetFrom.x, randomOffsetTo.x), UnityWrapper.Range(randomOffsetFrom.y, randomOffsetTo.y), UnityWrapper.Range(randomOffsetFrom.z, randomOffsetTo.z)); } }
	}

	/// <summary>
	/// Order state: index is the next position to use, and lastTime is the moment after which the
	/// order resets.
	/// </summary>
	public class FlyingTextPositionIndex
	{
		public int	index	= 0;
		public float lastTime = 0f;
	}

	public class FlyingTextPositionSettings : BaseData
	{
		[EditorHelp("Mount Text", "The text will be mounted to the game object they are displayed at (i.e. they'll follow the game object if it moves).", "")]
		public bool							mountText		= false;
		[EditorHelp("Use Child", "The position of a child object of the game object is used when displaying the text.\nUse / to separate child game objects, e.g. Path/to/Child.", "")]
		[EditorInfo(expandWidth = true)]
		public string						posChild		= "";
		public LocalSpace					localSpace		= new LocalSpace(false);
		[EditorHelp("Use In Order", "Use the added positions in the order they're added.\nIf disabled, a randomly selected position will be used.", "")]
		[EditorInfo(separator = true)]
		public bool							usePositionOrder= false;
		[EditorHelp("Reset Order", "Optionally reset the position order after a defined amount of time.", "")]
		[EditorLayout("usePositionOrder", true)]
		public bool							resetOrder		= false;
		[EditorHelp("Reset After (s)", "The time in seconds after which the position will reset to using the 1st position.", "")]
		[EditorInfo(indent = true)]
		[EditorLayout("resetOrder", true, endCheckGroup = true, endGroups = 2)]
		[EditorLimit(0.0f)]
		public float						resetOrderTime	= 0.5f;
		[EditorArray(false, "Add Position", "Adds a new position.", "", "Remove", "Removes this position.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] {"Position", "Define the base and random offset of this position.", ""})]
		public FlyingTextPosition[]			position		= new FlyingTextPosition[] {new FlyingTextPosition()};
		/// <summary>
		/// Created on first ordered use and kept by these settings, so the order carries on across
		/// calls.
		/// </summary>
		private FlyingTextPositionIndex		positionIndex;

		public override	void	SetData(DataObject data)
		{
			base.SetData(data);
			// Data with a top-level baseOffset array is also loaded into the first position.
			if (data.ContainsArray<float>("baseOffset"))	position[0].SetData(data);
			localSpace.Upgrade(data);
		}

		private Vector3 GetPosition(FlyingTextPositionIndex usedIndex)
		{
			if (position.Length != 0)
			{
				if (usePositionOrder)
				{
					// Wraps to 0 after the last position, or when resetting is on and the deadline
					// has passed. With three positions and resetOrderTime 0.5, a text 0.3 s after
					// the previous one takes the next index, but one 0.7 s after starts again at
					// 0.
					if (usedIndex.index >= position.Length || (resetOrder && usedIndex.lastTime < Time.realtimeSinceStartup))	usedIndex.index = 0;
					// The deadline moves forward on every call, so texts keep advancing as long as
					// each one follows within resetOrderTime.
					usedIndex.lastTime = Time.realtimeSinceStartup + resetOrderTime;
					// Post-increment: returns the current position and moves the index on for the
					// next call.
					return position[usedIndex.index++].Position;
				}
				return position[UnityWrapper.Range(0, position.Length)].Position;
			}
			// An empty position array gives no offset.
			return Vector3.zero;
		}

		public Makinom.Behaviours.FlyingText	CreateObjects(GameObject gameObject)
		{
			GameObject		o		= new GameObject("_FlyingText");
			Transform		t		= TransformHelper.GetChild(posChild, gameObject.transform);
			// Random selection leaves positionIndex null, which GetPosition only reads in the
			// ordered branch.
			if (usePositionOrder && positionIndex == null) positionIndex = new FlyingTextPositionIndex();
			o.transform.position	= localSpace.GetOffsetPosition(t, GetPosition(positionIndex));
			// Parenting only after the position is set keeps the world position and makes the text
			// follow the object.
			if (mountText)			o.transform.SetParent(t);
			return o.AddComponent<Makinom.Behaviours.FlyingText>();
		}
	}
}
