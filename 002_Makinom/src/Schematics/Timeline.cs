/*
 * Plays a list of timed points on the core tick. Start stores the objects and variables, builds
 * one DataCall and subscribes Tick, which adds the game's delta time and starts the next point
 * once its time is reached. Points are taken strictly in array order, which SortPoints can reorder
 * with TimelinePointSorter. Stop and Continue unsubscribe and resubscribe without resetting time
 * or index. Playback ends when all points have run, or early when the auto-stop check finds the
 * component can restart, but only the first case reports ExecutionEnded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom;

namespace Makinom.Schematics
{
	[Serializable]
	public class TimelinePoint : BaseData
	{
		[EditorHelp("Point in Time (s)","The point in the timeline these events will be started.\nE.g. 1.5 will start the events 1.5 seconds after starting the timeline event.","")]
		[EditorLimit(0f, false)]
		public float time = 0;
		[EditorArray(false, "Add Event","Adds an event to this point in time.","", "Remove","Removes this event.","",
		             foldout=true,foldoutText=new string[]{"Event","Define what happens at this point in time.",""})]
		public TimelineEvent[] timelineEvent = new TimelineEvent[0];

		public TimelinePoint()
		{
		}

		public TimelinePoint(float time)
		{
			this.time = time;
		}

		/// <summary>
		/// Starts every event of this point in array order, and all of them share the same call and
		/// start variables.
		/// </summary>
		public void Start(DataCall call, VariableHandler startVariables)
		{
			for(int i = 0;i < timelineEvent.Length;i ++)
				timelineEvent[i].Start(call, startVariables);
		}
	}

	[Serializable]
	public class Timeline : BaseData
	{
		public void SortPoints()
		{
			List<TimelinePoint> list = new List<TimelinePoint>(point);
			list.Sort(new TimelinePointSorter());
			point = list.ToArray();
		}

		public TimelinePoint[] point = new TimelinePoint[0];

		private DataCall call;
		private bool timelineStarted = false;
		private int currentIndex = 0;
		private float currentTime = 0;
		private GameObject machineObject, startingObject;
		private VariableHandler startVariables;
		private Behaviours.BaseMachineComponent machineComponent;

		private float autoStopCheckTime = -1;
		private float autoStopTimeout = -1;

		/// <summary>
		/// Gets a value indicating whether this <see cref="Makinom.Schematics.Timeline"/> is playing.
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				return timelineStarted;
			}
		}

		/// <summary>
		/// Gets the time in seconds.
		/// </summary>
		public float Time
		{
			get
			{
				return currentTime;
			}
		}
		
		public void Start(GameObject machineObject, GameObject startingObject, VariableHandler startVariables, Behaviours.BaseMachineComponent machineComponent)
		{
			// A timeline that is already playing or has no points is not restarted, and the
			// component is told at once that execution ended.
			if(!timelineStarted && point.Length > 0)
			{
				this.machineObject = machineObject;
				this.startingObject = startingObject;
				this.startVariables = startVariables;
				this.machineComponent = machineComponent;

				currentTime = 0;
				currentIndex = 0;
				call = (this.machineComponent != null ? new DataCall(this.machineObject, this.startingObject, this.machineComponent.assetSetting.inputID.GetInputID(this.machineObject, this.startingObject)) : new DataCall(this.machineObject, this.startingObject));
				autoStopCheckTime = -1;

				if(this.machineComponent != null && this.machineComponent.assetSetting.autoStop)
				{
					// A negative check time leaves auto-stop off; otherwise Tick counts the
					// timeout down from this interval.
					autoStopCheckTime = this.machineComponent.assetSetting.autoStopCheckTime;
					autoStopTimeout = autoStopCheckTime;
				}

				timelineStarted = true;
				Maki.Core.Tick += Tick;
			}
			else if(machineComponent != null)
				machineComponent.ExecutionEnded(startingObject);
		}

		public void Stop()
		{
			timelineStarted = false;
			Maki.Core.Tick -= Tick;
		}

		/// <summary>
		/// Resumes from the stored time and index, unlike Start, and keeps the existing call.
		/// </summary>
		public void Continue()
		{
			if(point.Length > 0)
			{
				timelineStarted = true;
				Maki.Core.Tick += Tick;
			}
		}
		
		public void Tick()
		{
			if(timelineStarted)
			{
				if(autoStopCheckTime >= 0)
				{
					autoStopTimeout -= Maki.Game.DeltaTime;
					// E.g. with a check time of 2, the component is asked every 2 seconds of game
					// time whether it can restart; if it can, the timeline stops without reporting
					// ExecutionEnded.
					if(autoStopTimeout <= 0)
					{
						autoStopTimeout = autoStopCheckTime;
						if(machineComponent != null && machineComponent.CanRestart(startingObject))
						{
							Stop();
							return;
						}
					}
				}

				currentTime += Maki.Game.DeltaTime;
				// At most one point starts per tick, so two points both at 0 seconds start on the
				// first and second ticks.
				if(currentIndex < point.Length)
				{
					if(point[currentIndex].time <= currentTime)
						point[currentIndex ++].Start(call, startVariables);
				}
				else
				{
					// The end is reached one tick after the last point started, and the references
					// are then cleared so the finished timeline holds no objects.
					Stop();
					
					if(machineComponent != null)
						machineComponent.ExecutionEnded(startingObject);
					
					startingObject = null;
					startVariables = null;
					machineComponent = null;
				}
			}
		}
	}
}
