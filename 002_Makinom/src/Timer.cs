/*
 * Runs a timer that counts a float variable up or down through a VariableHandler every tick, and
 * can stop it at an end value. Timers add themselves to Maki.Game.Timers, which is expected to
 * call Tick with the elapsed time. The timer type, variable key and end settings can be saved and
 * restored, but the handler is not saved and must be passed in again on load.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom {
	public class Timer : ISaveData
	{
		private VariableHandler handler;
		private TimerType type = TimerType.CountDown;
		private string variableKey = "";
		private bool autoEnd = false;
		private float endTime = 0;
		
		public Timer(){}
		
		/// <summary>
		/// Only the Fixed and Relative end types set autoEnd. With any other end type the timer
		/// runs until something stops it. Relative adds endTime to the variable's current value:
		/// with the variable at 10 and endTime 5, the timer ends at 15.
		/// </summary>
		public Timer (VariableHandler handler, TimerType type, string variableKey, TimerEndType endType, float endTime)
		{
			this.handler = handler;
			this.type = type;
			this.variableKey = variableKey;
			if(TimerEndType.Fixed == endType){
				this.endTime = endTime;
				this.autoEnd = true;
			}else if(TimerEndType.Relative == endType){
				this.endTime = this.handler.GetFloat(this.variableKey) + endTime;
				this.autoEnd = true;
			}
			Register ();
		}
		//for loading
		public Timer(DataObject data, VariableHandler handler){
			LoadGame(data);
			this.handler = handler;
		}

		public void Register ()
		{
			Maki.Game.Timers.Add (this);
		}
		
		public void Unregister ()
		{
			Maki.Game.Timers.Remove (this);
		}
		
		/// <summary>
		/// A CountDown timer subtracts delta and stops once the variable reaches endTime or goes
		/// below it. Any other type adds delta and stops at or above endTime. Example: a count-down
		/// at 1.2 with endTime 1 and delta 0.3 drops to 0.9 and stops.
		/// </summary>
		public void Tick(float delta)
		{
			if (type == TimerType.CountDown) {
				handler.TickFloat(variableKey, -delta);
				if(autoEnd && handler.GetFloat(variableKey) <= endTime){
					handler.StopTimer(variableKey);
				}
			} else {
				handler.TickFloat(variableKey, delta);
				if(autoEnd && handler.GetFloat(variableKey) >= endTime){
					handler.StopTimer(variableKey);
				}
			}
		}
		
		/// <summary>
		/// The keys written here must match the ones LoadGame reads.
		/// </summary>
		public DataObject SaveGame ()
		{
			DataObject data = new DataObject();
			data.Set<TimerType>("type", type);
			data.Set<string>("variableKey", variableKey);
			data.Set<bool>("autoEnd", autoEnd);
			data.Set<float>("endTime", endTime);
			return data;
		}
		
		public void LoadGame (DataObject data)
		{
			if(null != data){
				data.Get<TimerType>("type", ref type);
				data.Get<string>("variableKey", ref variableKey);
				data.Get<bool>("autoEnd", ref autoEnd);
				data.Get<float>("endTime", ref endTime);
			}
		}
	}
}
