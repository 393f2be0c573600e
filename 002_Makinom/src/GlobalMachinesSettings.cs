/*
 * Holds the project's global machines and runs them: InitGlobalMachines loads their schematics
 * (at start and after loading a save game), Tick (hooked to MakiCore's Tick) lets auto and key
 * machines check whether they start, and SceneChangeMachines (hooked to the control handler's
 * scene change info) calls the scene machines that run at that point of a scene change.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom
{
	public class GlobalMachinesSettings : BaseListSettings<GlobalMachine>
	{
		public GlobalMachinesSettings(ProjectAsset project) : base()
		{
			LoadProject(project);
			SetRealIDs(this.data);
		}

		public override GlobalMachine CreateNew(string name)
		{
			return new GlobalMachine(name);
		}

		public override string Filename
		{
			get { return "globalMachines"; }
		}

		public override object Type
		{
			get { return DataType.GlobalMachine; }
		}


		/*
		============================================================================
		Machine functions
		============================================================================
		*/
		/// <summary>
		/// Loads the schematics of all global machines.
		/// </summary>
		public void InitGlobalMachines()
		{
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].LoadSchematic();
			}
		}

		/// <summary>
		/// Lets the auto and key machines check their start (their game state and variable
		/// conditions decide, e.g. only while the game is running).
		/// </summary>
		public void Tick()
		{
			float delta = Time.deltaTime;
			for(int i = 0; i < this.data.Length; i++)
			{
				if(this.data[i].IsAutoType() || this.data[i].IsKeyType())
				{
					this.data[i].Tick(delta);
				}
			}
		}

		/// <summary>
		/// Calls the scene machines that run in the old or new scene, before or after fading, as
		/// given; the player is the machine and starting object.
		/// </summary>
		public void SceneChangeMachines(bool inOldScene, bool beforeFade)
		{
			for(int i = 0; i < this.data.Length; i++)
			{
				if(this.data[i].IsSceneType() &&
					this.data[i].inOldScene == inOldScene &&
					this.data[i].beforeFade == beforeFade)
				{
					this.data[i].Call(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject, null);
				}
			}
		}
	}
}
